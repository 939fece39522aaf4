/*
 * Resizes the content area of a MudBlazor dialog by calling DialogHelper.SetHeightDialogContent
 * after every render and on every browser viewport change. On the first render it adds the
 * full-height class when FullHeight is set, registers itself as a viewport observer and sets the
 * dialog's ARIA label through JavaScript. DisposeAsync removes that registration.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Helpers;
using Partage.Helpers.Services;

namespace Partage.Composants.Dialog;

public partial class DialogBase : IBrowserViewportObserver, IAsyncDisposable
{
    [CascadingParameter]
    public MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Texte du dialog
    /// </summary>
    [Parameter]
    public string ContentText { get; set; }

    /// <summary>
    /// Le contenu prend toute la hauteur disponible du dialog
    /// </summary>
    [Parameter]
    public bool FullHeight { get; set; } = true;

    [Parameter]
    public bool AfficherBoutonPleinEcran { get; set; }

    /// <summary>
    /// Icône à afficher à gauche du titre
    /// </summary>
    [Parameter]
    public string IconeTitre { get; set; }

    [Parameter]
    public Color CouleurIconeTitre { get; set; } = Color.Primary;

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Boutons du dialog ; Sauvegarder et Annuler par défaut
    /// </summary>
    [Parameter]
    public RenderFragment ChildActionContent { get; set; }

    [Inject]
    protected BrowserService BrowserService { get; set; }

    [Inject]
    protected IBrowserViewportService BrowserViewportService { get; set; }

    [Inject]
    protected IJSRuntime JsRuntime { get; set; }

    /// <summary>
    /// The full-height suffix is appended only on the first render, so it is never added twice.
    /// </summary>
    protected string className = "dialog-base-container";

    /// <summary>
    /// A fresh value for each instance, which identifies this observer to the viewport service.
    /// </summary>
    public Guid Id { get; } = Guid.NewGuid();

    /// <summary>
    /// Recomputes the content height for the new window size, then requests a re-render.
    /// </summary>
    public async Task NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
    {
        await DialogHelper.SetHeightDialogContent(BrowserService, null, 10, "");
        StateHasChanged();
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }

    /// <summary>
    /// Le dialog fermé ne suit plus la taille de la fenêtre
    /// </summary>
    public async ValueTask DisposeAsync() => await BrowserViewportService.UnsubscribeAsync(this);

    /// <summary>
    /// Does nothing by default; derived dialogs override it to save.
    /// </summary>
    protected virtual Task Sauvegarder()
    {
        return Task.CompletedTask;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render, not just the first, so changed content keeps a correct height.
        await DialogHelper.SetHeightDialogContent(BrowserService, null, 10, "");
        if (firstRender)
        {
            if (FullHeight)
                className += " dialog-base-container-full-height";
            await BrowserViewportService.SubscribeAsync(this);
            // For a dialog titled "Client", the label becomes "Dialog Client".
            await JsRuntime.InvokeVoidAsync("setDialogAriaLabel", MudDialog.Id.ToString(),
                "Dialog " + MudDialog.Title);
        }

        await base.OnAfterRenderAsync(firstRender);
    }
}
