/*
 * Renders a "Colonnes" icon button that opens DialogSelectionColonnes on copies of the grid's
 * columns, then applies the dialog's result back to the SfGrid. A cancel leaves the grid
 * unchanged. The string "RESET" calls the grid's ResetPersistDataAsync. A list of columns shows
 * each ticked column by header text and then hides every other column that has a header.
 * Ui.IsSmallerThanMd decides both the dialog's width and whether the button is drawn as an icon
 * only.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Syncfusion.Blazor.Grids;
using System.Collections;
using System.Linq.Expressions;

namespace Partage.Composants.Tableau
{
    public class SelectionColonnes<TItem> : ComponentBase
    {
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Inject] public ILocalStorageService LocalStorage { get; set; }
        [Inject] public IDialogService DialogService { get; set; }   
        [Parameter] public SfGrid<TItem> DefaultGrid { get; set; }

        /// <summary>
        /// A single options instance is reused for every opening. MaxWidth is overwritten before
        /// each Show, so the initializer's value only matters until the first call.
        /// </summary>
        readonly DialogOptions dialogOptions = new()
        {
            MaxWidth = MaxWidth.ExtraLarge,
            BackdropClick = false
        };

        public record Colonne(
            string Nom,
            bool Visible);

        public async Task OpenDialogSelectionColonne()
        {            
            var parameters = new DialogParameters();
            // The dialog ticks copies, so Annuler leaves the grid's columns as they were.
            parameters.Add("Colonnes", DefaultGrid.Columns.Select(c => new GridColumn { HeaderText = c.HeaderText, Visible = c.Visible }).ToList());

            dialogOptions.MaxWidth = Ui.IsSmallerThanMd() ? MaxWidth.Small : MaxWidth.ExtraLarge;

            var dialog = DialogService.Show<DialogSelectionColonnes>(PartageResources.SelectionnerColonnes, parameters, dialogOptions);
            var result = await dialog.Result;

            if (result.Canceled)
                return;

            // A "RESET" result skips the visibility loops entirely and hands the reset to the
            // grid.
            if (result.Data is string reset && reset == "RESET")
            {
                await DefaultGrid.ResetPersistDataAsync();
                return;
            }

            // Any other result, including null Data or an unexpected type, ends here and leaves
            // the grid unchanged.
            if (result.Data is not List<GridColumn> colonnes)
                return;

            // This query is lazy. ChangerVisibilite enumerates it in its first loop and again in
            // every Contains check, re-filtering the dialog's list each time.
            var colonnesVisible = colonnes.Where(c => c.Visible).Select(colonne => colonne.HeaderText);

            await ChangerVisibilite(colonnesVisible);
        }

        private async Task ChangerVisibilite(IEnumerable<string> colonnes)
        {
            foreach (var colonne in colonnes)
            {                
                // Each show and hide call ends before the next starts, so the grid saves its
                // columns in order.
                await DefaultGrid.ShowColumnAsync(colonne, "HeaderText");
            }

            // Columns with a null or empty HeaderText are never hidden. For example, with columns
            // A, B and C and only A ticked, A is shown and then B and C are hidden.
            foreach (var column in DefaultGrid.Columns
                .Where(c => !string.IsNullOrEmpty(c.HeaderText)
                && !colonnes.Contains(c.HeaderText)))
            {
                await DefaultGrid.HideColumnAsync(column.HeaderText, "HeaderText");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<IconBouton>(0);
            builder.AddComponentParameter(1, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M14.67,5v14H9.33V5H14.67z M15.67,19H21V5h-5.33V19z M8.33,19V5H3v14H8.33z\"/></g>");
            builder.AddComponentParameter(2, "Libelle", "Colonnes");
            builder.AddComponentParameter(3, "Type", IconBouton.TypeBouton.Neutre);
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, OpenDialogSelectionColonne));
            // The icon-only mode is decided at render time, so it changes only when this component
            // renders again.
            builder.AddComponentParameter(5, "IsIcon", Ui.IsSmallerThanMd());
            builder.CloseComponent();
        }
    }
}
