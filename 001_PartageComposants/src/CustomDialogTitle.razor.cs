/*
 * Draws a dialog title bar: an optional icon and the title text, any child content, an optional
 * full-screen toggle, a close button and optional breadcrumbs underneath. When no title is passed,
 * it falls back to the dialog instance's title, so MudDialog has to be set before initialization.
 * The close button does not close anything itself; it only invokes OnClickCloseButton and leaves
 * the decision to the owner, as ConfirmationDialog does by routing it to Cancel. The toggle keeps
 * its state in originalWidth and isPleinEcran and switches the dialog's MaxWidth between
 * ExtraLarge and the width it had before the first toggle.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Helpers;
using PartageResources = Partage.Composants.PartageResources;

namespace Partage.Composants
{
    /// <summary>
    /// Titre d'un dialog
    /// </summary>
    public class CustomDialogTitle : ComponentBase
    {
        #region paramètres

        /// <summary>
        /// Needed from the start: it is read at initialization for the fallback title, on every
        /// render for the close icon, and by the full-screen toggle.
        /// </summary>
        [Parameter]
        public MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string TitreDialog { get; set; }

        /// <summary>
        /// Invoked by the close button; the bar takes no closing action of its own.
        /// </summary>
        [Parameter]
        public EventCallback OnClickCloseButton { get; set; }

        /// <summary>
        /// Permet d'afficher les breadcrumbs en bas du titre du dialog ? False par défaut.
        /// </summary>
        [Parameter]
        public bool AfficherBreadcrumbs { get; set; } = false;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public bool AfficherBoutonPleinEcran { get; set; } = false;

        /// <summary>
        /// Icône à afficher à gauche du titre.
        /// </summary>
        [Parameter]
        public string IconeTitre { get; set; }

        /// <summary>
        /// Couleur de l'icône à gauche du titre.
        /// </summary>
        [Parameter]
        public Color CouleurIconeTitre { get; set; }

        /// <summary>
        /// Width captured on the first full-screen click and kept for every later restore; null
        /// until then.
        /// </summary>
        private MaxWidth? originalWidth;
        /// <summary>
        /// Drives the tooltip text, the icon from IconResize and the width chosen on the next
        /// click.
        /// </summary>
        private bool isPleinEcran = false;

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        #endregion paramètres

        #region méthodes

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "Class", "d-flex");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(ligne =>
            {
                ligne.OpenComponent<MudText>(3);
                ligne.AddComponentParameter(4, "Class", "titre-dialog flex-grow-1 d-flex");
                ligne.AddComponentParameter(5, "Style", "align-items: center;");
                ligne.AddComponentParameter(6, "Typo", Typo.h6);
                // tabindex 0 makes the title focusable, and the dialog role together with the
                // title as aria-label gives screen readers a name for it.
                ligne.AddComponentParameter(7, "tabindex", "0");
                ligne.AddComponentParameter(8, "role", "dialog");
                ligne.AddComponentParameter(9, "aria-label", TitreDialog);
                ligne.AddAttribute(10, "ChildContent", (RenderFragment)(titre =>
                {
                    // The icon is drawn only when IconeTitre is non-empty; CouleurIconeTitre is
                    // used only in that case.
                    if (!string.IsNullOrEmpty(IconeTitre))
                    {
                        titre.OpenComponent<MudIcon>(11);
                        titre.AddComponentParameter(12, "Icon", IconeTitre);
                        titre.AddComponentParameter(13, "Color", CouleurIconeTitre);
                        titre.AddComponentParameter(14, "Class", "mr-2");
                        titre.CloseComponent();
                    }
                    titre.OpenComponent<MudItem>(15);
                    titre.AddAttribute(16, "ChildContent", (RenderFragment)(texte => texte.AddContent(17, TitreDialog)));
                    titre.CloseComponent();
                }));
                ligne.CloseComponent();
                ligne.AddMarkupContent(18, "\r\n    ");
                // Child content sits between the title and the buttons; the title uses flex-grow-1
                // and the tooltips flex-grow-0, so the buttons stay pushed to the right.
                ligne.AddContent(19, ChildContent);
                if (AfficherBoutonPleinEcran)
                {
                    ligne.OpenComponent<MudTooltip>(20);
                    ligne.AddComponentParameter(21, "Class", "flex-grow-0");
                    // Literal "Réduire" while in full screen, the resource text otherwise.
                    ligne.AddComponentParameter(22, "Text", isPleinEcran ? "Réduire" : PartageResources.Agrandir);
                    ligne.AddAttribute(23, "ChildContent", (RenderFragment)(bouton =>
                    {
                        bouton.OpenComponent<MudIconButton>(24);
                        bouton.AddComponentParameter(25, "aria-label", PartageResources.AfficherPleinEcran);
                        bouton.AddComponentParameter(26, "Icon", IconResize());
                        bouton.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAgrandir));
                        bouton.AddComponentParameter(28, "Class", "pa-2 dialog-bouton-resize");
                        bouton.CloseComponent();
                    }));
                    ligne.CloseComponent();
                }
                ligne.OpenComponent<MudTooltip>(29);
                ligne.AddComponentParameter(30, "Class", "flex-grow-0");
                ligne.AddComponentParameter(31, "Text", PartageResources.Fermer);
                ligne.AddAttribute(32, "ChildContent", (RenderFragment)(bouton =>
                {
                    bouton.OpenComponent<MudIconButton>(33);
                    bouton.AddComponentParameter(34, "aria-label", "close");
                    bouton.AddComponentParameter(35, "Icon", MudDialog.CloseIcon);
                    // Only forwards to OnClickCloseButton; with no handler bound, invoking the
                    // callback completes without doing anything, and the dialog stays open.
                    bouton.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickCloseButton.InvokeAsync()));
                    bouton.AddComponentParameter(37, "Class", "pa-2 dialog-bouton-fermer");
                    bouton.CloseComponent();
                }));
                ligne.CloseComponent();
                if (AfficherBreadcrumbs)
                {
                    ligne.OpenElement(38, "span");
                    // Absolute positioning 30px from the top places the breadcrumbs below the
                    // title row without adding to its height; navigation from them is turned off.
                    ligne.AddAttribute(39, "style", "position: absolute;top: 30px;");
                    ligne.OpenComponent<Breadcrumbs>(40);
                    ligne.AddComponentParameter(41, "ActiverNavigation", false);
                    ligne.CloseComponent();
                    ligne.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(42, "\r\n\r\n\r\n");
            // Keeps long titles on one line and cuts them with an ellipsis instead of wrapping.
            builder.AddMarkupContent(43, "<style>\r\n\r\n    .titre-dialog {\r\n        white-space: nowrap !important;\r\n        text-overflow: ellipsis !important;\r\n        overflow: hidden !important;\r\n    }\r\n</style>");
        }

        protected override void OnInitialized()
        {
            // Checked only at initialization: an empty TitreDialog takes the title the dialog was
            // opened with.
            if (string.IsNullOrEmpty(TitreDialog))
                TitreDialog = MudDialog.Title;

            base.OnInitialized();
        }

        /// <summary>
        /// Returns the first path markup while not in full screen and the second once in full
        /// screen.
        /// </summary>
        private string IconResize() => !isPleinEcran ? "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M7 14H5v5h5v-2H7v-3zm-2-4h2V7h3V5H5v5zm12 7h-3v2h5v-5h-2v3zM14 5v2h3v3h2V5h-5z\"/>" : "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M6 19h12v2H6z\"/>";

        /// <summary>
        /// Affichage du dialog en taille standard ou plein écran
        /// </summary>
        private void OnClickAgrandir()
        {
            // Captured only on the first click, so the width to restore is never overwritten by
            // ExtraLarge.
            if (!originalWidth.HasValue)
            {
                originalWidth = MudDialog.Options.MaxWidth;
            }

            var options = MudDialog.Options;
            // Worked example: a dialog opened as Small stores Small on the first click, becomes
            // ExtraLarge and sets isPleinEcran to true; the second click restores Small and sets
            // it back to false.
            options.MaxWidth = isPleinEcran ? originalWidth : MaxWidth.ExtraLarge;

            // Applies the changed options to the dialog that is already open.
            MudDialog.SetOptions(options);

            isPleinEcran = !isPleinEcran;

            // Re-renders the bar so the tooltip text and icon match the new isPleinEcran value.
            StateHasChanged();
        }

        #endregion méthodes
    }
}
