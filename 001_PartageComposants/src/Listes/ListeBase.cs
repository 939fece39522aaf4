/*
 * Base for Blazor list pages that own a ListeDossiers child and refresh or initialise its inner
 * list. It subscribes to MudBlazor's browser viewport service after the first render and
 * unsubscribes on disposal, using Id as its key, though viewport notifications trigger nothing
 * here. Showing the visualisation only raises a flag, and the next after-render pass consumes it
 * and runs the list's initialisation.
 */
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Services;

using Partage.Helpers;

namespace Partage.Composants.Listes
{
    public class ListeBase<TItem> : ComponentBase, IBrowserViewportObserver, IAsyncDisposable where TItem : IDossier
    {
        /// <summary>
        /// Set when the visualisation is shown and cleared by the next OnAfterRenderAsync; setting
        /// it does not trigger a render by itself.
        /// </summary>
        private bool mustInitialize;

        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Inject] protected Responsive Responsive { get; set; }
        public ListeDossiers<TItem> ListeDossiers { get; set; }
        /// <summary>
        /// Identifies this list to the viewport service, from its subscription to its removal.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        [Inject] public IBrowserViewportService BrowserViewportService { get; set; }

        ResizeOptions IBrowserViewportObserver.ResizeOptions { get; }

        /// <summary>
        /// Refreshes the inner list, forced or not, before re-rendering; passing false for the
        /// first flag only re-renders.
        /// </summary>
        public void Actualiser(bool actualiserDossiersVisibles = true, bool actualisationForcee = false)
        {
            if (actualiserDossiersVisibles)
                ListeDossiers.Liste.Actualiser(actualisationForcee);
            StateHasChanged();
        }

        public virtual Task OuvrirVisualisation(TItem dossier)
        {
            return Task.CompletedTask;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender) await BrowserViewportService.SubscribeAsync(this, fireImmediately: true);
            if (mustInitialize)
            {
                // Cleared before the await so that a render happening during initialisation does
                // not start it a second time.
                mustInitialize = false;
                await ListeDossiers.Liste.Initialiser();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        protected void OnHiddenVisualisation(bool isHidden)
        {
            if (isHidden)
                return;
            mustInitialize = true;
        }

        public Task NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The list removed from the page no longer follows the viewport.
        /// </summary>
        public async ValueTask DisposeAsync() => await BrowserViewportService.UnsubscribeAsync(this);
    }
}
