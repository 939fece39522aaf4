/*
 * Renders a single "Réinitialiser" button that resets the view state of a bound Syncfusion grid.
 * On click, it clears the grid's filtering, selection and sorting in that order, then deletes the
 * grid's saved state from browser local storage under a key built from IdTableau.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Syncfusion.Blazor.Grids;

namespace Partage.Composants.Tableau
{
    /// <summary>
    /// Composant réinitialiser
    /// </summary>
    public class Reinitialiser<TItem> : ComponentBase
    {
        private const string IconeFiltre = "<g><path d=\"M0,0h24 M24,24H0\" fill=\"none\"/><path d=\"M4.25,5.61C6.27,8.2,10,13,10,13v6c0,0.55,0.45,1,1,1h2c0.55,0,1-0.45,1-1v-6c0,0,3.72-4.8,5.74-7.39 C20.25,4.95,19.78,4,18.95,4H5.04C4.21,4,3.74,4.95,4.25,5.61z\"/><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g>";

        /// <summary>
        /// La grille
        /// </summary>
        [Parameter]
        public SfGrid<TItem>? DefaultGrid { get; set; }

        /// <summary>
        /// Id du tableau
        /// </summary>
        [Parameter]
        public string? IdTableau { get; set; }
        [Inject] private IDialogService? DialogService { get; set; }
        [Inject] private ILocalStorageService? LocalStorage { get; set; }
        [Inject] private ResourcesHelper? ResourcesHelper { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<IconBouton>(0);
            builder.AddComponentParameter(1, "Icon", IconeFiltre);
            builder.AddComponentParameter(2, "Libelle", "Réinitialiser");
            builder.AddComponentParameter(3, "Type", IconBouton.TypeBouton.Neutre);
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, Executer));
            // Screen size is read only when the button renders, so switching between icon-only and
            // labelled form needs a re-render.
            builder.AddComponentParameter(5, "IsIcon", Ui.IsSmallerThanMd());
            builder.CloseComponent();
        }

        /// <summary>
        /// Public so a parent holding a reference can trigger the same reset; with no grid bound it
        /// returns immediately and nothing is cleared or removed.
        /// </summary>
        public async Task Executer()
        {
            if(DefaultGrid is null)
            {
                return;
            }
            await DefaultGrid.ClearFilteringAsync();
            await DefaultGrid.ClearSelectionAsync();
            await DefaultGrid.ClearSortingAsync();
            // The storage key is "grid" followed by the id, e.g. IdTableau "Clients" removes
            // "gridClients"; with a null or empty id no storage entry is touched.
            if(!string.IsNullOrEmpty(IdTableau))
            {
                await LocalStorage!.RemoveItemAsync("grid" + IdTableau);
            }
        }
    }
}
