/*
 * Renders one dashboard row. It shows an optional icon chip and the label, both linking to Href,
 * then a right-aligned area. That area holds either caller-supplied ChildContent or a
 * ChipNombreLigneBloc showing Nombre. A full-width divider can be added below the row. Each
 * instance also emits a style block that gives text inside chips a minimum width and centered
 * alignment, so one-digit and wider counts look alike.
 */
using Partage.Composants.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Partage.Composants.TableauDeBord
{
    public class LigneBloc : ComponentBase
    {
        [Parameter] public string? Href { get; set; }
        [Parameter] public string? IconeChip { get; set; }
        [Parameter] public string? Libelle { get; set; }
        [Parameter] public int Nombre { get; set; }
        [Parameter] public bool AfficherDivider { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        [Inject] private ResourcesHelper ResourcesHelper { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "Class", "d-flex");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(ligne =>
            {
                // Null and empty both skip the icon link. The label link below is still rendered,
                // so the row works without an icon.
                if (!string.IsNullOrEmpty(IconeChip))
                {
                    // The icon link is separate from the label link, but both use the same Href,
                    // so clicking the icon or the label leads to the same place.
                    ligne.OpenComponent<MudLink>(3);
                    ligne.AddComponentParameter(4, "Class", "pt-2 pb-2");
                    ligne.AddComponentParameter(5, "Underline", Underline.None);
                    ligne.AddComponentParameter(6, "Color", Color.Inherit);
                    ligne.AddComponentParameter(7, "Href", Href);
                    ligne.AddAttribute(8, "ChildContent", (RenderFragment)(lienIcone =>
                    {
                        lienIcone.OpenComponent<MudChip<string>>(9);
                        lienIcone.AddComponentParameter(10, "Variant", Variant.Outlined);
                        lienIcone.AddComponentParameter(11, "Size", Size.Small);
                        lienIcone.AddComponentParameter(12, "Class", "icon-chip");
                        lienIcone.AddComponentParameter(13, "Icon", IconeChip);
                        lienIcone.AddComponentParameter(14, "Color", Color.Primary);
                        lienIcone.AddComponentParameter(15, "IconColor", Color.Primary);
                        // The icon chip has no visible text, so Libelle serves as its accessible
                        // name.
                        lienIcone.AddComponentParameter(16, "aria-label", Libelle);
                        lienIcone.AddComponentParameter(17, "role", "button");
                        lienIcone.CloseComponent();
                    }));
                    ligne.CloseComponent();
                }
                // The label link is rendered unconditionally and gets pl-1 spacing from the icon,
                // or from the row edge when there is no icon.
                ligne.OpenComponent<MudLink>(18);
                ligne.AddComponentParameter(19, "Class", "mt-auto mb-auto pt-2 pb-2");
                ligne.AddComponentParameter(20, "Underline", Underline.None);
                ligne.AddComponentParameter(21, "Color", Color.Inherit);
                ligne.AddComponentParameter(22, "Href", Href);
                ligne.AddAttribute(23, "ChildContent", (RenderFragment)(lienLibelle =>
                {
                    lienLibelle.OpenComponent<MudText>(24);
                    lienLibelle.AddComponentParameter(25, "Class", "pl-1");
                    lienLibelle.AddAttribute(26, "ChildContent", (RenderFragment)(texte =>
                    {
                        texte.AddContent(27, Libelle);
                    }));
                    lienLibelle.CloseComponent();
                }));
                ligne.CloseComponent();
                ligne.AddMarkupContent(28, "\r\n    ");
                ligne.OpenComponent<MudItem>(29);
                ligne.AddComponentParameter(30, "Class", "flex-grow-1 justify-end mt-auto mb-auto");
                ligne.AddComponentParameter(31, "Style", "text-align: right;");
                ligne.AddAttribute(32, "ChildContent", (RenderFragment)(droite =>
                {
                    // ChildContent takes precedence. When it is set, Nombre is ignored, and the
                    // return skips the default count chip.
                    if (ChildContent != null)
                    {
                        droite.AddContent(33, ChildContent);
                        return;
                    }
                    // The default chip receives Href and Libelle, so clicking the count goes to
                    // the same target as the label. OnClick, IconeChipNombre and NombreClass are
                    // not passed, so the chip shows the bare number.
                    droite.OpenComponent<ChipNombreLigneBloc>(34);
                    droite.AddComponentParameter(35, "Href", Href);
                    droite.AddComponentParameter(36, "Libelle", Libelle);
                    droite.AddComponentParameter(37, "Nombre", Nombre);
                    droite.CloseComponent();
                }));
                ligne.CloseComponent();
            }));
            builder.CloseComponent();
            // The divider is a sibling of the row's MudItem, not part of it. An xs of 12 makes it
            // span the full width of MudBlazor's 12-column grid.
            if (AfficherDivider)
            {
                builder.OpenComponent<MudItem>(38);
                builder.AddComponentParameter(39, "xs", 12);
                builder.AddComponentParameter(40, "Class", "pa-0");
                builder.AddAttribute(41, "ChildContent", (RenderFragment)(separateur =>
                {
                    separateur.OpenComponent<MudDivider>(42);
                    separateur.CloseComponent();
                }));
                builder.CloseComponent();
            }
            // The selector is global and applies to every chip's text on the page, not just this
            // row's. The 17px minimum keeps a single digit such as 7 as wide as 10.
            builder.AddMarkupContent(43, "<style>\r\n    .mud-chip-content .mud-typography {\r\n        min-width: 17px;\r\n        text-align: center;\r\n    }\r\n</style>");
        }
    }
}
