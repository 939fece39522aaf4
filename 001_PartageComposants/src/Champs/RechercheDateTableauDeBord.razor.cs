/*
 * Builds the dashboard's date search card. The card holds up to three items: the caller's optional
 * ChildContent, then a RechercheDateDynamique configured from RechercheDate and NomModule, then a
 * large filled search icon button that raises OnClick. From the md breakpoint the items sit in a
 * flex row (d-md-flex). A style block emitted after the card makes the button full width on
 * narrower screens.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;

namespace Partage.Composants.Champs;

public class RechercheDateTableauDeBord : ComponentBase
{
    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    /// <summary>
    /// Les informations sur la date de recherche selectionné
    /// </summary>
    [Parameter]
    public RechercheConfigurationDate RechercheDate { get; set; } = new();

    [Parameter]
    public EventCallback<RechercheConfigurationDate> RechercheDateChanged { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public string NomModule { get; set; }

    /// <summary>
    /// Construire la carte de recherche par date avec le bouton de recherche
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Elevation 0 removes the card shadow, so the only outline is the 1px border drawn with
        // the --tableau-contour CSS variable.
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Class", "m-0 px-2 py-2 w-100 d-md-flex");
        builder.AddComponentParameter(2, "Elevation", 0);
        builder.AddComponentParameter(3, "Style", "border: 1px solid var(--tableau-contour);");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(carte =>
        {
            // When ChildContent is null its item is left out entirely, and the date configuration
            // becomes the first item in the card.
            if (ChildContent != null)
            {
                carte.OpenComponent<MudItem>(5);
                carte.AddComponentParameter(6, "Class", "flex-grow-1");
                carte.AddAttribute(7, "ChildContent", (RenderFragment)(contenu => contenu.AddContent(8, ChildContent)));
                carte.CloseComponent();
            }

            carte.OpenComponent<MudItem>(9);
            carte.AddComponentParameter(10, "Class", "flex-grow-1 container-recherche-date");
            carte.AddAttribute(11, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<RechercheDateDynamique>(12);
                contenu.AddComponentParameter(13, "LabelDate", "Configuration de la recherche");
                contenu.AddComponentParameter(14, "ConfigDate", RechercheDate);
                contenu.AddComponentParameter(15, "NomModule", NomModule);
                // IsTableauDeBord is always passed as true here, whatever the caller sets.
                contenu.AddComponentParameter(16, "IsTableauDeBord", true);
                contenu.CloseComponent();
            }));
            carte.CloseComponent();

            // The other two items use flex-grow-1 and share the free space. flex-grow-0 keeps the
            // button at its own width, and align-self-end aligns it to the bottom of the row.
            carte.OpenComponent<MudItem>(18);
            carte.AddComponentParameter(19, "Class", "flex-grow-0 align-self-end");
            carte.AddAttribute(20, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudIconButton>(21);
                contenu.AddComponentParameter(22, "Class", "icon-recherche-date");
                contenu.AddComponentParameter(23, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                contenu.AddComponentParameter(24, "Variant", Variant.Filled);
                contenu.AddComponentParameter(25, "Color", Color.Primary);
                contenu.AddComponentParameter(26, "Size", Size.Large);
                // OnClick takes no arguments, so it is adapted into the button's MouseEventArgs
                // callback, and the mouse event details are not passed on to the caller.
                contenu.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
                contenu.CloseComponent();
            }));
            carte.CloseComponent();
        }));
        builder.CloseComponent();

        // This rule targets the icon-recherche-date class given to the button. At viewports up to
        // 1280px wide it sets the button to 100% width.
        builder.AddMarkupContent(29, "<style>@media screen and (max-width: 1280px) {\r\n\r\n        .icon-recherche-date {\r\n            width: 100%;\r\n        }\r\n    }\r\n\r\n</style>");
    }
}
