/*
 * Renders a clickable count chip: a link wraps a tooltip, which wraps an outlined chip showing an
 * optional icon followed by the number. Libelle is used twice, as the tooltip text and as the
 * chip's aria-label. Href is handed to the link. A click goes through OnClickLink, which forwards
 * to the parent's OnClick only when a handler is bound.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants.TableauDeBord
{
    public class ChipNombreLigneBloc : ComponentBase
    {
        [Parameter] public string? Href { get; set; }
        [Parameter] public string? Libelle { get; set; }
        [Parameter] public int Nombre { get; set; }
        [Parameter] public string? IconeChipNombre { get; set; }
        [Parameter] public EventCallback OnClick { get; set; }
        [Parameter] public string? NombreClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, one per call site, so Blazor's diffing can
            // match frames across renders. The optional icon keeps numbers 17 to 19 whether or not
            // it is rendered.
            builder.OpenComponent<MudLink>(0);
            builder.AddComponentParameter(1, "Underline", Underline.None);
            builder.AddComponentParameter(2, "Color", Color.Inherit);
            builder.AddComponentParameter(3, "Href", Href);
            // The callback is created with this component as receiver, so Blazor re-renders this
            // component after the click has been handled.
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickLink));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(lien =>
            {
                lien.OpenComponent<MudTooltip>(6);
                lien.AddComponentParameter(7, "Text", Libelle);
                lien.AddAttribute(8, "ChildContent", (RenderFragment)(infobulle =>
                {
                    infobulle.OpenComponent<MudChip<string>>(9);
                    infobulle.AddComponentParameter(10, "Variant", Variant.Outlined);
                    infobulle.AddComponentParameter(11, "Color", Color.Primary);
                    infobulle.AddComponentParameter(12, "Size", Size.Small);
                    infobulle.AddComponentParameter(13, "Class", "number-chip");
                    infobulle.AddComponentParameter(14, "aria-label", Libelle);
                    infobulle.AddComponentParameter(15, "role", "button");
                    infobulle.AddAttribute(16, "ChildContent", (RenderFragment)(chip =>
                    {
                        // Only null hides the icon. An empty string passes this test and still
                        // renders a MudIcon.
                        if (IconeChipNombre != null)
                        {
                            chip.OpenComponent<MudIcon>(17);
                            chip.AddComponentParameter(18, "Size", Size.Small);
                            chip.AddComponentParameter(19, "Icon", IconeChipNombre);
                            chip.CloseComponent();
                        }
                        chip.OpenComponent<MudText>(20);
                        // NombreClass styles only the number text. LigneBloc does not set it, so
                        // there it is null.
                        chip.AddComponentParameter(21, "Class", NombreClass);
                        chip.AddComponentParameter(22, "Typo", Typo.body2);
                        chip.AddAttribute(23, "ChildContent", (RenderFragment)(texte =>
                        {
                            // The int is rendered as text as is, so a count of 0 still shows "0"
                            // rather than hiding the chip.
                            texte.AddContent(24, Nombre);
                        }));
                        chip.CloseComponent();
                    }));
                    infobulle.CloseComponent();
                }));
                lien.CloseComponent();
            }));
            builder.CloseComponent();
        }


        /// <summary>
        /// Bridges the link's mouse-event callback to the parameterless OnClick. With no bound
        /// handler, a click has no effect beyond what Href gives the link.
        /// </summary>
        private async Task OnClickLink()
        {
            if (OnClick.HasDelegate)
            {
                // Awaited, so the parent's callback ends, or fails, within this click.
                await OnClick.InvokeAsync();
            }
        }


        [Inject] private ResourcesHelper ResourcesHelper { get; set; } = default!;
    }
}
