/*
 * Renders an SVG icon wrapped in a MudBlazor tooltip that reports how many attachments there are,
 * taken from the NombrePiecesJointes parameter. Tooltip builds the text from the resource strings,
 * and BuildRenderTree places it as the tooltip's Text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants.Informations
{
    public class IconePiecesJointes : ComponentBase
    {
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Parameter] public int NombrePiecesJointes { get; set; }

        /// <summary>
        /// Only a count of exactly 1 takes the singular string. Any other value goes through the
        /// plural format, so 0 and negative counts read as plural. For example, 3 fills the plural
        /// string's placeholder with 3.
        /// </summary>
        private string Tooltip()
        {
            if (NombrePiecesJointes == 1)
            {
                return PartageResources.IconeTooltipPieceJointe;
            }

            return string.Format(PartageResources.IconeTooltipPiecesJointes, NombrePiecesJointes);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTooltip>(0);
            builder.AddComponentParameter(1, "Text", Tooltip());
            // The icon is passed as the tooltip's child content, so hovering the icon shows the
            // text.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudIcon>(3);
                contenu.AddComponentParameter(4, "id", "icone-info-nb-pieces-jointes");
                contenu.AddComponentParameter(5, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18.5 16H7c-2.21 0-4-1.79-4-4s1.79-4 4-4h12.5c1.38 0 2.5 1.12 2.5 2.5S20.88 13 19.5 13H9c-.55 0-1-.45-1-1s.45-1 1-1h9.5V9.5H9c-1.38 0-2.5 1.12-2.5 2.5s1.12 2.5 2.5 2.5h10.5c2.21 0 4-1.79 4-4s-1.79-4-4-4H7c-3.04 0-5.5 2.46-5.5 5.5s2.46 5.5 5.5 5.5h11.5V16z\"/>");
                contenu.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
