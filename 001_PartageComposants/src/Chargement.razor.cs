/*
 * Renders a centred loading block: a grid of nine animated squares with a caption underneath, all
 * styled by an inline stylesheet emitted on every render. The Height and CssColorText parameters
 * are spliced into that stylesheet, so the outer height and the caption colour follow them.
 * OnInitialized puts the shared loading text in the caption when none is passed; it runs once per
 * instance, so only the caption received at initialization is checked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;


namespace Partage.Composants
{
    /// <summary>
    /// Animation de chargement
    /// </summary>
    public class Chargement : ComponentBase
    {

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }


        #region Paramètres

        /// <summary>
        /// Caption shown under the animation; if it is null or empty at initialization, the default
        /// loading text from the resources replaces it.
        /// </summary>
        [Parameter]
        public string Texte { get; set; }

        /// <summary>
        /// Inserted as-is between "color: " and ";" in the .chargement-texte rule, so it must be a
        /// CSS colour expression; "red" gives color: red;.
        /// </summary>
        [Parameter]
        public string CssColorText { get; set; } = "var(--mud-palette-text-primary)";

        /// <summary>
        /// Hauteur de l'élément. <b>100%</b> par défaut.
        /// </summary>
        [Parameter]
        public string Height { get; set; } = "100%";

        #endregion paramètres

        #region methodes

        /// <summary>
        /// Sequence numbers are constants tied to each call site so Blazor's diffing can match
        /// frames from one render to the next; keep them unique and stable when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "chargement");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "chargement-child");
            // Nine empty divs; the stylesheet's three 33% grid columns lay them out as a 3 by 3
            // square, and the nth-of-type rules give each one its animation delay.
            builder.AddMarkupContent(4, "<div class=\"brick-loader\"><div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div></div>\r\n        ");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "chargement-texte");
            builder.AddContent(7, Texte);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenElement(9, "style");
            // The stylesheet is cut into markup pieces with Height and CssColorText added as
            // content between them, so the rules pick up the current parameter values on each
            // render.
            builder.AddMarkupContent(10, "\r\n\r\n    *, *::after, *::before {\r\n        box-sizing: inherit;\r\n    }\r\n\r\n        *, *:before, *:after {\r\n            box-sizing: border-box;\r\n            outline: none;\r\n        }\r\n\r\n    .chargement {\r\n        overflow-x: clip;\r\n        text-align: center;\r\n        background-color: transparent; /* var(--mud-palette-surface);*/\r\n        color: var(--mud-palette-text-primary);\r\n        height: ");
            // Completes the .chargement height declaration; the default "100%" fills the
            // container, and "300px" would give height: 300px;.
            builder.AddContent(11, Height);
            builder.AddMarkupContent(12, ";\r\n        display: grid !important;\r\n    }\r\n\r\n    .chargement-child {\r\n        margin-top: auto;\r\n        margin-bottom: auto;\r\n    }\r\n\r\n    .chargement-texte {\r\n        color: ");
            builder.AddContent(13, CssColorText);
            // Delays group the cells: 1, 5 and 9 at 0.4s, 4 and 8 at 0.2s, 2 and 6 at 0.6s, 3 at
            // 0.8s, and 7 with none, each looping over 2s and scaling from 0 to full size by 40%,
            // holding until 80%, and back to 0 at 100%.
            builder.AddMarkupContent(14, ";\r\n    }\r\n\r\n    .brick-loader {\r\n        display: grid;\r\n        grid-template-columns: 33% 33% 33%;\r\n        grid-gap: 2px;\r\n        width: 100px;\r\n        height: 100px;\r\n        margin-left: calc(50% - 50px);\r\n        /* margin-top: 14%; */\r\n        margin-top: auto;\r\n        margin-bottom: auto;\r\n    }\r\n\r\n        .brick-loader > div {\r\n            position: relative;\r\n            width: 100%;\r\n            height: 100%;\r\n            background: var(--mud-palette-primary);\r\n            transform: scale(0);\r\n            transform-origin: center center;\r\n            animation: brick-loader 2s infinite linear;\r\n        }\r\n\r\n            .brick-loader > div:nth-of-type(1), .brick-loader > div:nth-of-type(5), .brick-loader > div:nth-of-type(9) {\r\n                animation-delay: 0.4s;\r\n            }\r\n\r\n            .brick-loader > div:nth-of-type(4), .brick-loader > div:nth-of-type(8) {\r\n                animation-delay: 0.2s;\r\n            }\r\n\r\n            .brick-loader > div:nth-of-type(2), .brick-loader > div:nth-of-type(6) {\r\n                animation-delay: 0.6s;\r\n            }\r\n\r\n            .brick-loader > div:nth-of-type(3) {\r\n                animation-delay: 0.8s;\r\n            }\r\n\r\n    @keyframes brick-loader {\r\n        0% {\r\n            transform: scale(0);\r\n        }\r\n\r\n        40% {\r\n            transform: scale(1);\r\n        }\r\n\r\n        80% {\r\n            transform: scale(1);\r\n        }\r\n\r\n        100% {\r\n            transform: scale(0);\r\n        }\r\n    }\r\n");
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Runs before the first render, so the fallback caption is already in place when
            // BuildRenderTree first reads Texte.
            if(string.IsNullOrEmpty(Texte))
                Texte = PartageResources.ChargementEnCours;

            base.OnInitialized();
        }


        #endregion methodes


    }
}
