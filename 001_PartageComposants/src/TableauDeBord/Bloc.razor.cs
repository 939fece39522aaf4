/*
 * Renders a dashboard card: a bordered MudPaper with a header row (drag icon, title, optional
 * menu) above a scrollable content area. The content area shows a loading indicator when
 * chargement is set, otherwise an empty-set component when AfficherVide is true, otherwise the
 * caller's ChildContent. A style block for the card's CSS classes is emitted after the paper on
 * every render. Two helpers turn Lignes into parallel value and label arrays sorted by count, and
 * Actualiser lets a parent force a re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.TableauDeBord.Modeles;

namespace Partage.Composants.TableauDeBord
{
    /// <summary>
    /// Bloc du tableau de bord
    /// </summary>
    public class Bloc : ComponentBase
    {
        private const string IconeDeplacer = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11 18c0 1.1-.9 2-2 2s-2-.9-2-2 .9-2 2-2 2 .9 2 2zm-2-8c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0-6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm6 4c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";

        /// <summary>
        /// The content area takes the remaining height and scrolls (flex 1 1 0); at widths of
        /// 1280px or less its flex basis becomes auto so it sizes to its content instead.
        /// </summary>
        private const string StyleBloc = "<style>\r\n    .bloc {\r\n        border: 1px solid var(--tableau-contour);\r\n    }\r\n\r\n        .bloc:hover {\r\n            border: 1px solid var(--mud-palette-primary) !important;\r\n            border-radius: var(--mud-default-borderradius) !important;\r\n            transition: border 0.4s;\r\n        }\r\n\r\n    .bloc-titre {\r\n        flex: 0 1 auto;\r\n        align-items: center;\r\n    }\r\n\r\n    .bloc-contenu {\r\n        flex: 1 1 0;\r\n        overflow-y: auto;\r\n    }\r\n\r\n    @media screen and (max-width: 1280px) {\r\n\r\n        .bloc-contenu {\r\n            flex: 1 1 auto;\r\n        }\r\n    }\r\n</style>";

        /// <summary>
        /// Titre du bloc
        /// </summary>
        [Parameter]
        public string? Titre { get; set; }

        /// <summary>
        /// Afficher un message -> aucun élément
        /// </summary>
        [Parameter]
        public bool AfficherVide { get; set; }

        /// <summary>
        /// Les lignes à afficher
        /// </summary>
        [Parameter]
        public List<Ligne>? Lignes { get; set; }

        /// <summary>
        /// Contenu enfant du bloc
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Options dans le menu
        /// </summary>
        [Parameter]
        public RenderFragment? MenuOptions { get; set; }

        [Inject] private ResourcesHelper? ResourcesHelper { get; set; }

        private bool chargement = false;

        /// <summary>
        /// Sorts Lignes ascending by Nombre and converts each count to double; Lignes must be
        /// non-null or this throws.
        /// </summary>
        private double[] GetChartData()
        {
            return Lignes!.OrderBy(m => m.Nombre).Select(a => a.Nombre).ToList().ConvertAll(Convert.ToDouble).ToArray();
        }

        /// <summary>
        /// Uses the same ascending sort as GetChartData, and OrderBy is stable, so index i of the
        /// labels matches index i of the values even with ties; e.g. Lignes [A:5, B:2] gives data
        /// [2, 5] and labels ["B : 2", "A : 5"].
        /// </summary>
        private string[] GetChartLabels()
        {
            return Lignes!.OrderBy(m => m.Nombre).Select(a => a.Libelle + " : " + a.Nombre).ToArray();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Elevation", 0);
            builder.AddComponentParameter(2, "Class", "bloc h-100 d-flex flex-column");
            builder.AddComponentParameter(3, "Style", "border:1px solid var(--tableau-contour);");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(papier =>
            {
                papier.OpenComponent<MudItem>(5);
                papier.AddComponentParameter(6, "xs", 12);
                papier.AddComponentParameter(7, "Class", "bloc-titre d-flex");
                papier.AddAttribute(8, "ChildContent", (RenderFragment)(entete =>
                {
                    entete.OpenComponent<MudIcon>(9);
                    entete.AddComponentParameter(10, "Class", "ml-2");
                    entete.AddComponentParameter(11, "Color", Color.Primary);
                    entete.AddComponentParameter(12, "Icon", IconeDeplacer);
                    entete.CloseComponent();
                    entete.AddMarkupContent(13, "\r\n        ");
                    entete.OpenComponent<MudText>(14);
                    entete.AddComponentParameter(15, "Class", "pl-2 flex-grow-1");
                    entete.AddComponentParameter(16, "Typo", Typo.h6);
                    entete.AddAttribute(17, "ChildContent", (RenderFragment)(texte => texte.AddContent(18, Titre)));
                    entete.CloseComponent();
                    // The menu fragment is added only when supplied, so the header has just the
                    // icon and title otherwise.
                    if (MenuOptions != null)
                    {
                        entete.AddContent(19, MenuOptions);
                    }
                }));
                papier.CloseComponent();
                papier.AddMarkupContent(20, "\r\n\r\n    ");
                papier.OpenComponent<MudItem>(21);
                papier.AddComponentParameter(22, "Class", "bloc-contenu pt-2 pl-3 pr-3 pb-4");
                papier.AddAttribute(23, "ChildContent", (RenderFragment)(contenu =>
                {
                    // Loading takes precedence over everything else: while chargement is true
                    // neither the empty message nor ChildContent is rendered.
                    if (chargement)
                    {
                        contenu.OpenComponent<Chargement>(24);
                        contenu.CloseComponent();
                        return;
                    }
                    contenu.OpenComponent<MudContainer>(25);
                    contenu.AddComponentParameter(26, "MaxWidth", MaxWidth.False);
                    contenu.AddComponentParameter(27, "Class", "h-100 pa-0 ma-0");
                    contenu.AddAttribute(28, "ChildContent", (RenderFragment)(conteneur =>
                    {
                        // AfficherVide wins over ChildContent, so a caller must clear it for its
                        // own content to appear.
                        if (AfficherVide)
                        {
                            conteneur.OpenComponent<EnsembleVide>(29);
                            conteneur.CloseComponent();
                            return;
                        }
                        conteneur.AddContent(30, ChildContent);
                    }));
                    contenu.CloseComponent();
                }));
                papier.CloseComponent();
            }));
            builder.CloseComponent();
            // Each Bloc instance emits its own copy of the style element after the paper.
            builder.AddMarkupContent(31, "\r\n\r\n");
            builder.AddMarkupContent(32, StyleBloc);
        }

        /// <summary>
        /// Rafraichir le composant
        /// </summary>
        public void Actualiser()
        {
            // Public so a parent holding a reference can re-render the card after changing data it
            // reads, such as Lignes, without passing new parameters.
            StateHasChanged();
        }
    }
}
