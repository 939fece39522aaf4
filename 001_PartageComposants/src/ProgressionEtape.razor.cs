/*
 * Holds the list of steps that the progress component shows; each step has a label, details, a
 * severity and a loading flag, and setting a step's severity ends its loading state.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    public partial class ProgressionEtape
    {
        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        [Parameter]
        public List<Etape> Etapes { get; set; } = new List<Etape>();

        public class Etape
        {
            private Severity severite;
            public bool Chargement { get; set; } = false;
            public string Details { get; set; } = null;
            public string Libelle { get; set; } = null;

            public Severity Severite { get => severite; set { this.Chargement = false; severite = value; } }

            public Etape(string libelle, Severity severite, bool chargement)
            {
                this.Libelle = libelle;
                // Severite is set before Chargement because its setter clears Chargement;
                // reversing these two lines would leave every new step not loading.
                this.Severite = severite;
                this.Chargement = chargement;
            }
        }
    }
}
