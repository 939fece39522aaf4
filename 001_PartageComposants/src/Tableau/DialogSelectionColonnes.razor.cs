/*
 * Renders, by hand through a RenderTreeBuilder, a MudBlazor dialog that lists one checkbox per
 * titled grid column and lets the user toggle column visibility. Each checkbox reads and writes
 * the Visible flag directly on the GridColumn objects held in Colonnes, so edits take effect on
 * those objects immediately, before any button is pressed. The three action buttons end the dialog
 * in different ways: Reset closes it with the string "RESET" as result data, Submit closes it with
 * the Colonnes list itself, and Cancel cancels it. After the first render, two JavaScript
 * functions are called to add accessibility attributes to the rendered dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using Syncfusion.Blazor.Grids;

namespace Partage.Composants.Tableau
{
    /// <summary>
    /// Dialogue pour sélectionner les colonnes d'un tableau
    /// </summary>
    public class DialogSelectionColonnes : ComponentBase
    {
        /// <summary>
        /// Raw SVG child markup handed to IconBouton's Icon parameter; IconeReinitialiser goes on
        /// the reset button and IconeAnnuler on the cancel button.
        /// </summary>
        private const string IconeReinitialiser = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
        private const string IconeAnnuler = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        /// <summary>
        /// Liste des colonnes
        /// </summary>
        [Parameter]
        public List<GridColumn> Colonnes { get; set; } = [];
        /// <summary>
        /// Cascaded by the MudBlazor dialog host; if the component is rendered outside a dialog it
        /// stays null and Reset, Submit and Cancel do nothing because of the null-conditional
        /// calls.
        /// </summary>
        [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }
        [Inject] public required IJSRuntime JsRuntime { get; set; }
        [Inject] private ResourcesHelper? ResourcesHelper { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer's diff can match each element to the
        /// same source position across renders, including inside the per-column loop.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titre =>
            {
                titre.OpenComponent<CustomDialogTitle>(2);
                titre.AddComponentParameter(3, "MudDialog", MudDialog);
                titre.AddComponentParameter(4, "OnClickCloseButton", EventCallback.Factory.Create(this, Cancel));
                titre.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudItem>(6);
                contenu.AddComponentParameter(7, "Style", "height: 65vh; overflow-y: auto;");
                contenu.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudList<string>>(9);
                    item.AddAttribute(11, "ChildContent", (RenderFragment)(liste =>
                    {
                        // Columns whose HeaderText is null or empty get no checkbox, so their
                        // Visible value is never changed here, yet Submit still returns them in
                        // the list.
                        foreach (var colonne in Colonnes.Where(c => !string.IsNullOrEmpty(c.HeaderText)))
                        {
                            liste.OpenComponent<MudItem>(12);
                            liste.AddComponentParameter(13, "xs", 12);
                            liste.AddComponentParameter(14, "md", 12);
                            liste.AddAttribute(15, "ChildContent", (RenderFragment)(ligne =>
                            {
                                ligne.OpenComponent<MudCheckBox<bool>>(16);
                                ligne.AddComponentParameter(17, "Label", colonne.HeaderText);
                                ligne.AddComponentParameter(18, "Color", Color.Primary);
                                ligne.AddAttribute(19, "aria-label", colonne.HeaderText);
                                // Value is read from the column on every render; when ValueChanged
                                // writes the new value, the callback bound to this component
                                // triggers a re-render, so the checkbox shows the updated flag.
                                ligne.AddComponentParameter(20, "Value", colonne.Visible);
                                // The checkbox writes into the GridColumn objects the caller
                                // passed; SelectionColonnes passes copies of the grid's columns.
                                ligne.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<bool>(this, valeur => colonne.Visible = valeur));
                                ligne.CloseComponent();
                            }));
                            liste.CloseComponent();
                        }
                    }));
                    item.CloseComponent();
                }));
                contenu.CloseComponent();
            }));
            builder.AddAttribute(22, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<IconBouton>(23);
                actions.AddComponentParameter(24, "Libelle", "Réinitialiser");
                actions.AddComponentParameter(25, "Icon", IconeReinitialiser);
                actions.AddComponentParameter(26, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create(this, Reset));
                actions.CloseComponent();
                actions.AddMarkupContent(28, "\r\n        ");
                actions.OpenComponent<IconBouton>(29);
                actions.AddComponentParameter(30, "Libelle", PartageResources.Valider);
                actions.AddComponentParameter(31, "Variant", Variant.Filled);
                actions.AddComponentParameter(32, "Type", IconBouton.TypeBouton.Succes);
                actions.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create(this, Submit));
                actions.CloseComponent();
                actions.AddMarkupContent(34, "\r\n        ");
                actions.OpenComponent<IconBouton>(35);
                actions.AddComponentParameter(36, "Libelle", PartageResources.Annuler);
                actions.AddComponentParameter(37, "Icon", IconeAnnuler);
                actions.AddComponentParameter(38, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create(this, Cancel));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a sentinel string rather than the column list, so the caller must check the type
        /// or value of the result data to tell a reset from a submit; checkbox changes already
        /// written to the columns are not reverted here.
        /// </summary>
        private void Reset()
        {
            MudDialog?.Close(DialogResult.Ok("RESET"));
        }
        /// <summary>
        /// Hands back the same list instance that came in through Colonnes, with Visible flags
        /// already edited in place.
        /// </summary>
        private void Submit() => MudDialog?.Close(DialogResult.Ok(Colonnes));
        /// <summary>
        /// Cancelling only closes the dialog; any Visible flags toggled before this remain set on
        /// the column objects.
        /// </summary>
        private void Cancel() => MudDialog?.Cancel();
        /// <summary>
        /// The JavaScript calls run after the first render because they need the dialog's elements
        /// to exist in the DOM; later renders skip them.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if(firstRender)
            {
                // Both functions must be defined globally on the page; with a null MudDialog the
                // id argument is null and the label becomes just "Dialog ".
                await JsRuntime.InvokeVoidAsync("setDialogAriaLabel", MudDialog?.Id.ToString(), "Dialog " + MudDialog?.Title);
                await JsRuntime.InvokeVoidAsync("setCheckboxRole");
            }
            await base.OnAfterRenderAsync(firstRender);
        }
    }
}
