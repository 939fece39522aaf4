/*
 * Renders two outlined buttons in one group that switch between a table view and a list view. The
 * highlight comes only from the ModeTableau parameter: the active button gets the
 * bouton-vue-active class and the primary color, and the other button gets neither. A click does
 * not change ModeTableau. It invokes OnClick with true for the table or false for the list, so the
 * parent must update the value it passes back for the highlight to move. The trailing style block
 * supplies the active colors and the spacing between the two buttons.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Informations;
using Partage.Composants.Modeles;
using System.Linq.Expressions;

namespace Partage.Composants
{
    public class SwitchVue : ComponentBase
    {
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Parameter] public bool ModeTableau { get; set; }
        [Parameter] public EventCallback<bool> OnClick { get; set; }
        [Parameter] public bool IsIcon { get; set; }

        /// <summary>
        /// Returns "bouton-vue-tableau bouton-vue-active" when ModeTableau is true and
        /// "bouton-vue-tableau" otherwise. BoutonListeCssClass mirrors this test, so exactly one of
        /// the two buttons carries the active class.
        /// </summary>
        private string BoutonTableauCssClass()
        {
            var classes = "bouton-vue-tableau";

            if (ModeTableau)
                classes += " bouton-vue-active";

            return classes;
        }

        private string BoutonListeCssClass()
        {
            var classes = "bouton-vue-liste";

            if (!ModeTableau)
                classes += " bouton-vue-active";

            return classes;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButtonGroup>(0);
            builder.AddComponentParameter(1, "Variant", Variant.Outlined);
            builder.AddComponentParameter(2, "id", "bouton-mode-affichage");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<IconBouton>(4);
                contenu.AddComponentParameter(5, "Class", BoutonTableauCssClass());
                contenu.AddComponentParameter(6, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M10 10.02h5V21h-5zM17 21h3c1.1 0 2-.9 2-2v-9h-5v11zm3-18H5c-1.1 0-2 .9-2 2v3h19V5c0-1.1-.9-2-2-2zM3 19c0 1.1.9 2 2 2h3V10H3v9z\"/>");
                contenu.AddComponentParameter(7, "Libelle", "Vue Tableau");
                // Color follows the same test as the CSS class. It is primary on the active button
                // and default on the other, and the list button reverses it.
                contenu.AddComponentParameter(8, "Color", ModeTableau ? Color.Primary : Color.Default);
                contenu.AddComponentParameter(9, "Type", IconBouton.TypeBouton.Neutre);
                // The callback is created with this component as receiver, so Blazor re-renders
                // this switch after the parent's OnClick handler completes.
                contenu.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync(true)));
                contenu.AddComponentParameter(11, "IsIcon", IsIcon);
                contenu.CloseComponent();
                contenu.AddMarkupContent(12, "\r\n    ");
                contenu.OpenComponent<IconBouton>(13);
                contenu.AddComponentParameter(14, "Class", BoutonListeCssClass());
                contenu.AddComponentParameter(15, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,14h4v-4H3V14z M3,19h4v-4H3V19z M3,9h4V5H3V9z M8,14h13v-4H8V14z M8,19h13v-4H8V19z M8,5v4h13V5H8z\"/>");
                contenu.AddComponentParameter(16, "Libelle", "Vue Liste");
                contenu.AddComponentParameter(17, "Color", ModeTableau ? Color.Default : Color.Primary);
                contenu.AddComponentParameter(18, "Type", IconBouton.TypeBouton.Neutre);
                // False tells the parent that the list view was chosen. No state is kept here, so
                // the parent's response decides what the buttons show next.
                contenu.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create(this, () => OnClick.InvokeAsync(false)));
                contenu.AddComponentParameter(20, "IsIcon", IsIcon);
                contenu.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\r\n\r\n\r\n\r\n");
            // The rules use !important so they take precedence over the button group's own styles.
            // The list button keeps rounded right corners, neither label wraps, and the active
            // class takes the theme's primary palette colors.
            builder.AddMarkupContent(22, "<style>\r\n    .bouton-vue-tableau {\r\n        margin-right: 0 !important;\r\n        white-space: nowrap;\r\n    }\r\n\r\n    .bouton-vue-liste {\r\n        border-top-right-radius: var(--mud-default-borderradius) !important;\r\n        border-bottom-right-radius: var(--mud-default-borderradius) !important;\r\n        white-space: nowrap;\r\n    }\r\n\r\n    .bouton-vue-active {\r\n        color: var(--mud-palette-primary-text) !important;\r\n        background-color: var(--mud-palette-primary) !important;\r\n    }\r\n</style>");
        }
    }
}
