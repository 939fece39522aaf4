/*
 * Shows a folder state as a small chip inside a tooltip. The chip displays EtatLibelle with the
 * Icone and Couleur parameters, and hovering it shows EtatLibelleTooltip. The render tree is built
 * by hand, with the chip nested as the tooltip's ChildContent.
 */
using System.Collections.Generic;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Partage.Composants.Helpers;

namespace Partage.Composants.Champs;

/// <summary>
/// Le composant qui gère l'état du dossier avec le mudChip et le tolltip pour les longues labels
/// </summary>
public class MudChipDossierEtat : ComponentBase
{
    #region PROPRIÉTÉS

    [Parameter]
    public string EtatLibelle { get; set; }

    /// <summary>
    /// Ce paramètre est utilisé pour afficher la description de l'état dans l'infobulle
    /// </summary>
    [Parameter]
    public string EtatLibelleTooltip { get; set; }

    [Parameter]
    public string Icone { get; set; }

    [Parameter]
    public Color Couleur { get; set; }

    #endregion

    #region Serivces

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    #endregion

    #region Affichage

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        // The tooltip is capped at 240px wide and long words are broken, so lengthy state
        // descriptions wrap instead of stretching across the page.
        builder.AddComponentParameter(1, "Style", "max-width: 240px; overflow-wrap: break-word;");
        builder.AddComponentParameter(2, "Text", EtatLibelleTooltip);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(contenu =>
        {
            contenu.OpenComponent<MudChip<string>>(4);
            contenu.AddComponentParameter(5, "Size", Size.Small);
            contenu.AddComponentParameter(6, "Icon", Icone);
            contenu.AddComponentParameter(7, "Color", Couleur);
            // role="status" is passed through UserAttributes onto the chip element, so assistive
            // technologies announce the label as a status.
            contenu.AddComponentParameter(8, "UserAttributes", new Dictionary<string, object> { { "role", "status" } });
            contenu.AddAttribute(9, "ChildContent", (RenderFragment)(texte => texte.AddContent(10, EtatLibelle)));
            contenu.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
