/*
 * Builds the page's render tree by hand: a fade-in animation wraps a full-width container, which
 * cascades the page itself and its Chargement flag to every descendant. Inside, the toolbar
 * fragment is always shown, followed by either the table or the list fragment depending on
 * ModeTableau, so ChangerAffichage only has to flip that flag and re-render.
 */
using System;
using BlazorAnimate;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Partage.Composants
{
    ///<inheritdoc cref="Microsoft.AspNetCore.Components.ComponentBase" />
    public partial class PageBase<TItem>
    {
        /// <summary>
        /// The sequence numbers 0 to 29 are literals the renderer uses to match frames between
        /// renders; each must stay unique and constant across renders, so new frames need new
        /// literals rather than computed ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Animate>(0);
            builder.AddComponentParameter(1, "Animation", BlazorAnimate.Animations.FadeIn);
            builder.AddComponentParameter(2, "Duration", TimeSpan.FromSeconds(1.2));
            builder.AddComponentParameter(3, "class", "dossier-base");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder conteneur)
            {
                conteneur.OpenComponent<MudBlazor.MudContainer>(5);
                conteneur.AddComponentParameter(6, "MaxWidth", MudBlazor.MaxWidth.False);
                conteneur.AddComponentParameter(7, "Class", "pa-0");
                conteneur.AddComponentParameter(8, "Style", "height: 100%");
                conteneur.AddAttribute(9, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder cascadePage)
                {
                    cascadePage.OpenComponent<CascadingValue<PageBase<TItem>>>(10);
                    cascadePage.AddComponentParameter(11, "Value", this);
                    // IsFixed means descendants receive the page reference once and are not
                    // re-notified, which holds because the cascaded value is always this same
                    // instance.
                    cascadePage.AddComponentParameter(12, "IsFixed", true);
                    cascadePage.AddAttribute(13, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder cascadeChargement)
                    {
                        cascadeChargement.OpenComponent<CascadingValue<bool>>(14);
                        // Cascaded by name and not fixed, so each render pushes the current
                        // Chargement value to descendants; this only reaches them when
                        // ShouldRender lets the page render, which OnInitializedAsync allows in
                        // its finally block.
                        cascadeChargement.AddComponentParameter(15, "Name", "Chargement");
                        cascadeChargement.AddComponentParameter(16, "Value", Chargement);
                        cascadeChargement.AddAttribute(17, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder animation)
                        {
                            animation.OpenComponent<Animate>(18);
                            animation.AddComponentParameter(19, "Animation", BlazorAnimate.Animations.FadeIn);
                            animation.AddComponentParameter(20, "style", "height:100%");
                            animation.AddComponentParameter(21, "Duration", TimeSpan.FromSeconds(1.2));
                            animation.AddAttribute(22, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder element)
                            {
                                element.OpenComponent<MudBlazor.MudItem>(23);
                                element.AddComponentParameter(24, "Class", "d-flex flex-column");
                                element.AddComponentParameter(25, "Style", "height: 100%");
                                element.AddAttribute(26, "ChildContent", (RenderFragment)delegate (RenderTreeBuilder contenu)
                                {
                                    contenu.AddContent(27, ComposantBarreOutils);
                                    // ModeTableau reads true whenever BarreOutilsBase is null or
                                    // hides the mode switch, so the table fragment is chosen
                                    // before the toolbar reference is set.
                                    if (ModeTableau)
                                    {
                                        // Sequences 28 and 29 sit in separate branches, so
                                        // switching between table and list replaces the content
                                        // instead of updating it in place.
                                        contenu.AddContent(28, ComposantTableau);
                                    }
                                    else
                                    {
                                        contenu.AddContent(29, ComposantListe);
                                    }
                                });
                                element.CloseComponent();
                            });
                            animation.CloseComponent();
                        });
                        cascadeChargement.CloseComponent();
                    });
                    cascadePage.CloseComponent();
                });
                conteneur.CloseComponent();
            });
            builder.CloseComponent();
        }

    }
}
