/*
 * A modal multi-line text prompt hosted by the MudBlazor dialog service that returns the entered
 * text as an Ok result or cancels. The text field updates Texte on every keystroke, and each
 * re-render recomputes whether the validate button is disabled and, when LongueurMax is positive,
 * a length counter coloured by CouleurLongueur. DesactiverValider and CouleurLongueur share the
 * same rule: a LongueurMax of zero or less means no limit.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    public class SaisieTexteDialog : ComponentBase
    {
        private const string IconeAnnuler = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Starts empty rather than null so the length counter can read Texte.Length before
        /// anything is typed.
        /// </summary>
        public string Texte { get; set; } = string.Empty;

        [Parameter]
        public string ContentText { get; set; }

        [Parameter]
        public Color Color { get; set; } = Color.Primary;

        /// <summary>
        /// Maximum length in characters; zero, the default, or any negative value disables both the
        /// limit and the counter.
        /// </summary>
        [Parameter]
        public int LongueurMax { get; set; }

        private void Submit() => MudDialog.Close(DialogResult.Ok(this.Texte));

        private void Cancel() => MudDialog.Cancel();

        /// <summary>
        /// Returns true when validation must be blocked: for empty text, or when a positive limit
        /// is exceeded. With LongueurMax 10, a 10-character text is accepted and an 11-character
        /// one disables the button.
        /// </summary>
        private bool DesactiverValider()
        {
            if (string.IsNullOrEmpty(this.Texte))
            {
                return true;
            }

            if (LongueurMax > 0 && this.Texte.Length > LongueurMax)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same comparison as DesactiverValider, so the counter turns to Error exactly
        /// when the button is disabled for length; with LongueurMax 10, a length of 12 shows "12 /
        /// 10" in the error colour.
        /// </summary>
        private Color CouleurLongueur()
        {
            if (LongueurMax <= 0)
            {
                return Color.Default;
            }

            if (Texte.Length <= LongueurMax)
            {
                return Color.Default;
            }
            else
            {
                return Color.Error;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titre =>
            {
                titre.OpenComponent<CustomDialogTitle>(2);
                titre.AddComponentParameter(3, "MudDialog", this.MudDialog);
                titre.AddComponentParameter(4, "OnClickCloseButton", EventCallback.Factory.Create(this, Cancel));
                titre.CloseComponent();
            }));
            builder.AddAttribute(5, "DialogContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudGrid>(6);
                contenu.AddComponentParameter(7, "Style", "min-width:25vw");
                contenu.AddAttribute(8, "ChildContent", (RenderFragment)(grille =>
                {
                    grille.OpenComponent<MudItem>(9);
                    grille.AddComponentParameter(10, "xs", 12);
                    grille.AddAttribute(11, "ChildContent", (RenderFragment)(champ =>
                    {
                        champ.OpenComponent<MudTextField<string>>(12);
                        // Immediate makes the field raise TextChanged on each keystroke rather
                        // than on blur, so the counter and the validate button follow the text as
                        // it is typed.
                        champ.AddComponentParameter(13, "Immediate", true);
                        champ.AddComponentParameter(14, "Label", this.ContentText);
                        champ.AddComponentParameter(15, "Variant", Variant.Text);
                        champ.AddComponentParameter(16, "Lines", 10);
                        champ.AddComponentParameter(17, "Required", true);
                        champ.AddComponentParameter(18, "RequiredError", "Champ Obligatoire");
                        champ.AddComponentParameter(19, "Text", this.Texte);
                        champ.AddComponentParameter(20, "TextChanged", EventCallback.Factory.Create<string>(this, valeur => { this.Texte = valeur; }));
                        champ.CloseComponent();
                    }));
                    grille.CloseComponent();

                    // The counter item is only added when a limit is set; the fixed sequence
                    // numbers let the diff insert or remove this block cleanly when LongueurMax
                    // changes.
                    if (LongueurMax > 0)
                    {
                        grille.OpenComponent<MudItem>(21);
                        grille.AddAttribute(22, "ChildContent", (RenderFragment)(compteur =>
                        {
                            compteur.OpenComponent<MudText>(23);
                            compteur.AddComponentParameter(24, "Color", CouleurLongueur());
                            compteur.AddAttribute(25, "ChildContent", (RenderFragment)(texte =>
                            {
                                // Renders as length, " / ", limit, for example "7 / 50".
                                texte.AddContent(26, this.Texte.Length);
                                texte.AddContent(27, " / ");
                                texte.AddContent(28, LongueurMax.ToString());
                            }));
                            compteur.CloseComponent();
                        }));
                        grille.CloseComponent();
                    }
                }));
                contenu.CloseComponent();
            }));
            builder.AddAttribute(29, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<IconBouton>(30);
                actions.AddComponentParameter(31, "Libelle", PartageResources.Valider);
                actions.AddComponentParameter(32, "Type", IconBouton.TypeBouton.Succes);
                actions.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create(this, Submit));
                actions.AddComponentParameter(34, "Variant", Variant.Filled);
                // Evaluated at each render of the dialog, which the TextChanged callback triggers,
                // so the disabled state stays in step with the text.
                actions.AddComponentParameter(35, "Disabled", DesactiverValider());
                actions.CloseComponent();

                actions.OpenComponent<IconBouton>(36);
                actions.AddComponentParameter(37, "Libelle", PartageResources.Annuler);
                actions.AddComponentParameter(38, "Icon", IconeAnnuler);
                actions.AddComponentParameter(39, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create(this, Cancel));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
