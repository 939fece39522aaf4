/*
 * Shows a dialog whose content is the WebsocketIndisponible component, with a single Fermer
 * button. The title close button and Fermer both cancel the dialog, so the caller never receives a
 * result from it. The dialog class is chosen once, from whether the device is mobile.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Partage.Composants;

namespace Partage.Composants.Certificats
{
    public class DialogDocumentationWebSocket : ComponentBase
    {
        #region Attributs
        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }
        #endregion

        #region New

        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        string dialogClass;

        protected override void OnParametersSet()
        {
            // Set only on the first parameter pass, so the mobile or desktop class stays fixed for
            // the dialog's life.
            if (string.IsNullOrEmpty(dialogClass))
            {
                dialogClass = Ui.EstMobile() ? "dialog-certificat-mobile" : "dialog-certificat";
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// Used by both the title close button and Fermer; cancelling returns no data.
        /// </summary>
        void Cancel() => MudDialog.Cancel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "Class", dialogClass);
            builder.AddComponentParameter(2, "TitleContent", (RenderFragment)(titre =>
            {
                titre.OpenComponent<CustomDialogTitle>(3);
                titre.AddComponentParameter(4, "MudDialog", MudDialog);
                titre.AddComponentParameter(5, "OnClickCloseButton", EventCallback.Factory.Create(this, Cancel));
                titre.CloseComponent();
            }));
            builder.AddComponentParameter(6, "DialogContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<WebsocketIndisponible>(7);
                contenu.CloseComponent();
            }));
            builder.AddComponentParameter(8, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudItem>(9);
                actions.AddComponentParameter(10, "Style", "margin-top:5px;");
                actions.AddComponentParameter(11, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<IconBouton>(12);
                    item.AddComponentParameter(13, "Libelle", PartageResources.Fermer);
                    item.AddComponentParameter(14, "Variant", Variant.Filled);
                    item.AddComponentParameter(15, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                    item.AddComponentParameter(16, "Type", IconBouton.TypeBouton.Succes);
                    item.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Cancel));
                    item.CloseComponent();
                }));
                actions.CloseComponent();
            }));
            builder.CloseComponent();

            // Carries only the mobile height rules, which apply when dialogClass is
            // "dialog-certificat-mobile"; the desktop class gets no rule here.
            builder.AddMarkupContent(19, @"<style>
    .dialog-certificat-mobile .outline-none {
        height: 100% !important;
    }

    .dialog-certificat-mobile .mud-dialog-content {
        height: 92%;
    }
</style>");
        }

        #endregion New
    }
}
