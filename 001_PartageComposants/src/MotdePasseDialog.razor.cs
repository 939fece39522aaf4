/*
 * A modal password prompt hosted by the MudBlazor dialog service: the cascaded dialog instance is
 * either closed with the typed password as an Ok result or cancelled. The Password field writes
 * each change back into Texte through its changed callback; Submit is reached from the validate
 * button or from Enter in the field, while the title close button and the cancel button both go to
 * Cancel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    public class MotdePasseDialog : ComponentBase
    {
        private const string IconeAnnuler = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Not a parameter, so it only holds what the field reports; it has no initial value, so
        /// submitting before anything is typed returns null as the result data.
        /// </summary>
        public string Texte { get; set; }

        private void Submit() => MudDialog.Close(DialogResult.Ok(this.Texte));

        private void Cancel() => MudDialog.Cancel();

        /// <summary>
        /// Only the Enter key submits; every other key is ignored, so typing does not close the
        /// dialog.
        /// </summary>
        public void AuthOnKeyUp(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
            {
                Submit();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each constant passed to the builder is a sequence number tied to its source
            // position; the render diff relies on them staying the same between renders, so new
            // calls need fresh numbers rather than renumbering existing ones.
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
                contenu.OpenComponent<MudItem>(6);
                contenu.AddComponentParameter(7, "xs", 12);
                contenu.AddComponentParameter(8, "Style", "min-width:15vw");
                contenu.AddAttribute(9, "ChildContent", (RenderFragment)(champ =>
                {
                    champ.OpenComponent<Password>(10);
                    champ.AddComponentParameter(11, "AutoFocus", true);
                    champ.AddComponentParameter(12, "Label", "Mot de passe");
                    champ.AddComponentParameter(13, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, AuthOnKeyUp));
                    champ.AddComponentParameter(14, "RequiredError", "Mot de passe obligatoire");
                    champ.AddComponentParameter(15, "Required", true);
                    champ.AddComponentParameter(16, "AutoComplete", false);
                    champ.AddComponentParameter(17, "MotDePasse", this.Texte);
                    // Together with MotDePasse this forms a two-way binding: the callback stores
                    // the new value in Texte, and because it is created with this component as
                    // receiver, the component re-renders and passes the value back down.
                    champ.AddComponentParameter(18, "MotDePasseChanged", EventCallback.Factory.Create<string>(this, valeur => { this.Texte = valeur; }));
                    champ.CloseComponent();
                }));
                contenu.CloseComponent();
            }));
            builder.AddAttribute(19, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<IconBouton>(20);
                actions.AddComponentParameter(21, "Libelle", PartageResources.Valider);
                actions.AddComponentParameter(22, "Type", IconBouton.TypeBouton.Succes);
                actions.AddComponentParameter(23, "Variant", Variant.Filled);
                actions.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create(this, Submit));
                actions.CloseComponent();

                actions.OpenComponent<IconBouton>(25);
                actions.AddComponentParameter(26, "Libelle", PartageResources.Annuler);
                actions.AddComponentParameter(27, "Icon", IconeAnnuler);
                actions.AddComponentParameter(28, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create(this, Cancel));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
