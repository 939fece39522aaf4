using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using PartageResources = Partage.Composants.PartageResources;

namespace Partage.Composants
{
    /// <summary>
    /// Composant de notification lorsqu'aucun dossier n'est sélectionné
    /// </summary>
    public class AucunDossier : ComponentBase
    {

        #region injections
        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }
        #endregion injections


        #region Paramètres


        [Parameter]
        public int Etat { get; set; }

        [Parameter]
        public string TexteTableauVide { get; set; } = PartageResources.AucunDossierSelectionne;


        /// <summary>
        /// True si on affiche le composant apres avoir faire une recherche
        /// </summary>
        [Parameter]
        public bool RechercheEffectuee { get; set; }

        #endregion

        #region methodes

        /// <summary>
        /// Renders a single centred MudText holding TexteTableauVide, so the message shown is
        /// whatever OnInitializedAsync settled on before the first render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Style", "text-align: center; margin-top: 70px;");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(contenu => contenu.AddContent(3, TexteTableauVide)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs once per component instance, so later changes to Etat or RechercheEffectuee from
        /// the parent do not change the message shown.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            // Only Etat 100 changes the text; 0 and any other value keep TexteTableauVide as
            // passed, or the default "no folder selected" message.
            if (Etat != 0)
            {
                //Vérification si on a fait une recherche, alors on affiche que cette dernière est vide plutôt que de dire qu'on a rien sélectionné
                if (Etat == 100 && RechercheEffectuee)
                    TexteTableauVide = PartageResources.MessageHistoriqueTableauVide;
                else if (Etat == 100 && !RechercheEffectuee)
                    TexteTableauVide = PartageResources.TexteAfficheTableauVide;
            }

            return base.OnInitializedAsync();
        }

        #endregion
    }
}
