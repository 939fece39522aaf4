/*
 * Renders a placeholder for an empty view: an icon above a text, centred horizontally and
 * vertically in a full-height item. OnInitialized supplies a default text and icon,
 * BuildRenderTree lays them out in a flex column, and a style block appended after the layout
 * sizes and centres the icon.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    public class EnsembleVide : ComponentBase
    {
        /// <summary>
        /// Added as raw markup after the layout on every render, so the .empty and .empty-icon
        /// classes used below apply without a separate stylesheet.
        /// </summary>
        private const string Styles =
            "<style>\r\n" +
            "    .empty {\r\n" +
            "        overflow-x: clip;\r\n" +
            "        text-align: center;\r\n" +
            "        background-color: transparent;\r\n" +
            "        color: var(--mud-palette-text-primary);\r\n" +
            "        height: auto;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .empty-icon {\r\n" +
            "        display: grid;\r\n" +
            "        grid-template-columns: 33% 33% 33%;\r\n" +
            "        width: 100px;\r\n" +
            "        height: 100px;\r\n" +
            "        margin-left: calc(50% - 50px);\r\n" +
            "    }\r\n" +
            "</style>";

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        [Parameter]
        public string Texte { get; set; }

        [Parameter]
        public string Icon { get; set; }

        /// <summary>
        /// Runs once per instance, after the first parameters arrive; a Texte or Icon that becomes
        /// empty in a later parameter update is not replaced by the default.
        /// </summary>
        protected override void OnInitialized()
        {
            if (string.IsNullOrEmpty(this.Texte))
            {
                this.Texte = PartageResources.AucunDossier;
            }

            if (string.IsNullOrEmpty(this.Icon))
            {
                this.Icon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 6h-8l-2-2H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2zm0 12H4V8h16v10z\"/>";
            }

            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Flex column: the first and last items grow to share the free height while the middle
            // one keeps its own size, which centres it vertically.
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "Class", "empty h-100 d-flex flex-column");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(colonne =>
            {
                colonne.OpenComponent<MudItem>(3);
                colonne.AddComponentParameter(4, "Class", "flex-grow-1");
                colonne.CloseComponent();

                colonne.OpenComponent<MudItem>(5);
                colonne.AddComponentParameter(6, "Class", "flex-grow-0");
                colonne.AddAttribute(7, "ChildContent", (RenderFragment)(contenu =>
                {
                    contenu.OpenComponent<MudIcon>(8);
                    // The icon box is 100px wide with a left margin of half the containing width
                    // minus 50px; in a 400px item that is 150px, so the icon spans 150 to 250px.
                    contenu.AddComponentParameter(9, "Class", "empty-icon");
                    contenu.AddComponentParameter(10, "Size", Size.Large);
                    contenu.AddComponentParameter(11, "Icon", this.Icon);
                    contenu.CloseComponent();
                    contenu.AddContent(12, this.Texte);
                }));
                colonne.CloseComponent();

                colonne.OpenComponent<MudItem>(13);
                colonne.AddComponentParameter(14, "Class", "flex-grow-1");
                colonne.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(15, Styles);
        }
    }
}
