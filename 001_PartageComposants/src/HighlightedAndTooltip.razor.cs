/*
 * Shows a text with the parts matching HighlightedText emphasised by MudHighlighter, and wraps it
 * in a MudTooltip whose popup repeats the same highlighted text on hover. Both fragments read
 * Texte and HighlightedText at render time, so a parameter change updates the visible text and the
 * tooltip together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    public class HighlightedAndTooltip : ComponentBase
    {
        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        [Parameter]
        public string Texte { get; set; }

        [Parameter]
        public string HighlightedText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTooltip>(0);
            // TooltipContent is what appears in the popup and ChildContent is the hover target;
            // each gets its own MudHighlighter with its own sequence numbers.
            builder.AddAttribute(1, "TooltipContent", (RenderFragment)(infobulle =>
            {
                infobulle.OpenComponent<MudHighlighter>(2);
                infobulle.AddComponentParameter(3, "Text", this.Texte);
                infobulle.AddComponentParameter(4, "HighlightedText", this.HighlightedText);
                infobulle.CloseComponent();
            }));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudHighlighter>(6);
                contenu.AddComponentParameter(7, "Text", this.Texte);
                contenu.AddComponentParameter(8, "HighlightedText", this.HighlightedText);
                contenu.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
