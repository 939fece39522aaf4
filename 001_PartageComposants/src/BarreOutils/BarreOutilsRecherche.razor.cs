/*
 * Renders one dense MudBlazor text field for search text, followed by its own style block. The
 * parent supplies the current text and an optional placeholder. It receives the text through
 * OnDebounceIntervalElapsed once typing pauses.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using static Partage.Composants.PartageResources;

namespace Partage.Composants.BarreOutils;

public class BarreOutilsRecherche : ComponentBase
{
    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    [Parameter]
    public EventCallback<string> OnDebounceIntervalElapsed { get; set; }

    [Parameter]
    public string Recherche { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    /// <summary>
    /// A null or empty Placeholder falls back to the shared resource text, which is also used as
    /// the label.
    /// </summary>
    private string GetPlaceholder()
    {
        if (!string.IsNullOrEmpty(Placeholder))
            return Placeholder;
        else
            return PartageResources.Recherche;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Margin", Margin.Dense);
        // In milliseconds, so the callback fires one second after the last keystroke rather than
        // on each one.
        builder.AddComponentParameter(2, "DebounceInterval", 1000d);
        // Wraps the parent's callback with this component as receiver. No ValueChanged is bound,
        // so typed text reaches the parent only through this callback.
        builder.AddComponentParameter(3, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, OnDebounceIntervalElapsed));
        builder.AddComponentParameter(4, "Value", Recherche);
        builder.AddComponentParameter(5, "Placeholder", GetPlaceholder());
        // The label stays the resource text even when a custom placeholder is given.
        builder.AddComponentParameter(6, "Label", PartageResources.Recherche);
        builder.AddComponentParameter(7, "Adornment", Adornment.Start);
        builder.AddComponentParameter(8, "AdornmentIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
        builder.AddComponentParameter(9, "IconSize", Size.Small);
        builder.AddComponentParameter(10, "Class", "barre-outils-recherche ma-0 mr-2 flex-grow-1");
        builder.CloseComponent();

        // Targets the barre-outils-recherche class set on the field above and is emitted on every
        // render.
        builder.AddMarkupContent(12, """
            <style>
                .barre-outils-recherche {
                    height: fit-content !important;
                    width: min-content !important;
                }

                    .barre-outils-recherche .mud-input-control-input-container {
                        height: 100% !important;
                    }

                    .barre-outils-recherche .mud-input {
                        background-color: var(--mud-palette-appbar-background);
                        margin-top: 3px !important;
                        height: 2.116em !important;
                    }
            </style>
            """);
    }

}
