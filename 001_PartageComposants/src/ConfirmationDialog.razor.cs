/*
 * Shows a yes/no question inside a MudBlazor dialog and hands back the choice. Show builds the
 * dialog options and parameters, opens the dialog through the dialog service and awaits its
 * result. The component then draws a CustomDialogTitle, one text line per line of the question,
 * and two buttons. Submit closes the dialog with DialogResult.Ok(true), while the cancel button
 * and the title's close button both go through Cancel, so callers tell the two outcomes apart from
 * the returned DialogResult. After the first render, a page script receives the dialog id and
 * title for its accessible label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using PartageResources = Partage.Composants.PartageResources;

namespace Partage.Composants
{
    /// <summary>
    /// Dialog de confirmation
    /// </summary>
	public class ConfirmationDialog : ComponentBase
	{
		#region paramètres

		/// <summary>
		/// Supplied by the enclosing dialog as a cascading value; the title component, Submit,
		/// Cancel and the first-render script all use it.
		/// </summary>
		[CascadingParameter]
		private MudDialogInstance MudDialog { get; set; }

		/// <summary>
		/// Default confirm label from the resources; Show replaces it only when given a non-empty
		/// label.
		/// </summary>
		[Parameter]
		public string ButtonText { get; set; } = PartageResources.Oui;

        /// <summary>
        /// Default cancel label from the resources; Show replaces it only when given a non-empty
        /// label.
        /// </summary>
        [Parameter]
        public string ButtonTextCancel { get; set; } = PartageResources.Non;

        [Parameter]
        public Color Color { get; set; } = Color.Primary;

        /// <summary>
        /// Contenu du dialog
        /// </summary>
        [Parameter]
        public string ContentText { get; set; }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        #endregion paramètres

        #region methodes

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
                contenu.AddComponentParameter(7, "Style", "max-width: 80vw; max-height:80vh; overflow-y: auto;");
                contenu.AddAttribute(8, "ChildContent", (RenderFragment)(lignes =>
                {
                    // Splitting on "\n" with StringSplitOptions.None keeps empty entries, so
                    // "A\n\nB" renders three MudText lines with an empty middle one; text using
                    // "\r\n" keeps the "\r" at the end of each line.
                    foreach (var ligne in ContentText.Split("\n", StringSplitOptions.None))
                    {
                        lignes.OpenComponent<MudText>(9);
                        lignes.AddAttribute(10, "ChildContent", (RenderFragment)(texte => texte.AddContent(11, ligne)));
                        lignes.CloseComponent();
                    }
                }));
                contenu.CloseComponent();
            }));
            builder.AddAttribute(12, "DialogActions", (RenderFragment)(actions =>
            {
                // Confirm button: filled, success type, and wired to Submit so the dialog
                // completes with Ok(true).
                actions.OpenComponent<IconBouton>(13);
                actions.AddComponentParameter(14, "Variant", Variant.Filled);
                actions.AddComponentParameter(15, "Libelle", ButtonText);
                actions.AddComponentParameter(16, "Type", IconBouton.TypeBouton.Succes);
                actions.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Submit));
                actions.CloseComponent();
                actions.AddMarkupContent(18, "\r\n        ");
                // Neutral cancel button with an inline SVG icon string; like the title's close
                // button, it routes to Cancel.
                actions.OpenComponent<IconBouton>(19);
                actions.AddComponentParameter(20, "Libelle", ButtonTextCancel);
                actions.AddComponentParameter(21, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                actions.AddComponentParameter(22, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, Cancel));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Validation de la demande
        /// </summary>
		private void Submit() => MudDialog.Close(DialogResult.Ok(true));

        /// <summary>
        /// Annulation de la demande
        /// </summary>
        private void Cancel() => MudDialog.Cancel();

        /// <summary>
        /// Pour les focus au clavier
        /// </summary>
        /// <param name="firstRender"></param>
        /// <returns></returns>
		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if (firstRender)
			{
				// Guarded by firstRender so the script runs once per dialog instance; with a title
				// of "Supprimer", the label passed is "Dialog Supprimer".
				await JsRuntime.InvokeVoidAsync("setDialogAriaLabel", MudDialog.Id.ToString(), "Dialog " + MudDialog.Title);
			}

		}

        /// <summary>
        /// Opens the dialog with titre as its title and question as ContentText, then waits until
        /// the user confirms or cancels; null or empty button labels keep the defaults.
        /// </summary>
        public static async Task<DialogResult> Show(IDialogService dialogService, string titre, string question, string libelleValidationBouton = null, string libelleAnnulationBouton = null)
		{
			// Small maximum width stretched to the full available width, and a click on the
			// backdrop does not close the dialog.
			var options = new DialogOptions
			{
				MaxWidth = MaxWidth.Small,
				FullWidth = true,
				BackdropClick = false

			};

			var parameters = new DialogParameters<ConfirmationDialog>
                {
                    { x => x.ContentText, question }
                };

            // Added by property name as a string, so the key must stay equal to the parameter's
            // property name.
            if (!string.IsNullOrEmpty(libelleValidationBouton))
                parameters.Add("ButtonText", libelleValidationBouton);

            if (!string.IsNullOrEmpty(libelleAnnulationBouton))
                parameters.Add("ButtonTextCancel", libelleAnnulationBouton);

			// Awaiting Result suspends the caller until Submit or Cancel ends the dialog.
			return await dialogService.Show<ConfirmationDialog>(titre, parameters, options).Result;
		}

        #endregion methodes

    }
}
