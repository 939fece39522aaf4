/*
 * Base component for a dossier list that carries the dossiers and the search text as two-way-bound
 * parameters and handles Ctrl-click and Shift-click on rows. Ctrl-click toggles one shown
 * identifier and copies it to the clipboard through the JavaScript function writeToClipboard,
 * while Shift-click selects a range over the inner list's filtered items. Filtering, sorting and
 * initialisation are virtual hooks for derived lists to override, and ElementsTrisCommuns supplies
 * the shared sort choices.
 */
using Partage.Composants.Helpers;
using Partage.Composants.Listes.Modeles;
using Partage.Composants.Modeles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Partage.Helpers.Services;

namespace Partage.Composants.Listes
{
    public class ListeDossiers<TItem> : ComponentBase where TItem : IDossier
    {
        protected const string triDateCreation = "dateCreation";
        protected const string triLibelle = "Libelle";
        protected List<TItem> dossiers;
        /// <summary>
        /// Identifier currently shown after a Ctrl-click; 0 means none is shown.
        /// </summary>
        protected int idDossierAffiche;
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Inject] protected BrowserService BrowserService { get; set; }
        [Inject] protected IJSRuntime JsRuntime { get; set; }

        [Parameter] public List<TItem> Dossiers { get; set; } = new List<TItem>();
        [Parameter] public EventCallback<List<TItem>> DossiersChanged { get; set; }
        public List<ElementTri> ElementsTris { get; set; } = new List<ElementTri>();
        public ListeDossiersBase<TItem> Liste { get; set; }
        [Parameter] public EventCallback<TItem> MessageClick { get; set; }
        [Parameter] public EventCallback OnActionTermine { get; set; }
        [Parameter] public EventCallback OnSelectAll { get; set; }
        [Parameter] public EventCallback OnSelectDossier { get; set; }

        [Parameter] public string Recherche { get; set; }
        [Parameter] public EventCallback<string> RechercheChanged { get; set; }

        /// <summary>
        /// Pushes the new list to the parent through DossiersChanged before raising
        /// OnActionTermine, so the second callback runs after the binding has been updated.
        /// </summary>
        protected async Task ActionTermine(List<TItem> dossiers)
        {
            await DossiersChanged.InvokeAsync(dossiers);

            await OnActionTermine.InvokeAsync();
            StateHasChanged();
        }

        protected Task ActualiserDossierSelectionne(TItem dossier)
        {
            // The callback carries no dossier, so listeners read the Selectionne flags themselves.
            dossier.Selectionne = !dossier.Selectionne;
            return OnSelectDossier.InvokeAsync();
        }

        /// <summary>
        /// Returns false and changes nothing when Ctrl is not held. Otherwise it toggles: with
        /// nothing shown it stores and copies the clicked identifier, so 42 gives the clipboard
        /// text "42"; with one already shown, any Ctrl-click clears it, whichever row is clicked.
        /// The clipboard call is not awaited.
        /// </summary>
        public bool AfficherIdentifiantCtrl(MouseEventArgs e, TItem dossier)
        {
            if (!e.CtrlKey)
                return false;

            if (idDossierAffiche == 0)
            {
                idDossierAffiche = dossier.Identifiant;
                JsRuntime.InvokeVoidAsync("writeToClipboard", idDossierAffiche.ToString());
            }
            else
            {
                idDossierAffiche = 0;
            }

            return true;
        }

        public bool SelectionDossierShift(MouseEventArgs e, TItem dossier)
        {
            if (!e.ShiftKey)
                return false;

            // Positions are taken in the order shown (search, filters and sort). The anchor is the
            // first selected item in that order, not the last one clicked.
            var dossiersAffiches = Liste.DossiersFiltres;
            var dossierFocus = dossiersAffiches.FirstOrDefault(d => d.Selectionne);
            // With nothing selected yet no range is built, but the click still counts as handled.
            if (dossierFocus == null)
                return true;

            var indexDossierFocus = dossiersAffiches.IndexOf(dossierFocus);

            var indexDossierCible = dossiersAffiches.IndexOf(dossier);

            // Works in either direction: an anchor at 5 and a click at 2 become the range 2 to 5,
            // selecting four items, and selections outside that range stay as they were.
            if (indexDossierCible < indexDossierFocus)
                (indexDossierFocus, indexDossierCible) = (indexDossierCible, indexDossierFocus);
            for (var i = indexDossierFocus; i <= indexDossierCible; i++)
            {
                var unDossier = dossiersAffiches[i];
                unDossier.Selectionne = true;
            }

            return true;
        }

        public virtual List<TItem> AppliquerLesFiltres(List<TItem> dossiers)
        {
            return dossiers;
        }

        /// <summary>
        /// Trie les dossiers selon le tri choisi ; ce que IDossier permet : le libellé. Les listes des modules
        /// trient leurs autres champs.
        /// </summary>
        public virtual List<TItem> TrierDossiers(ObjetTri<TItem> objetTri)
        {
            // Any other key, such as the creation date, returns the incoming list unchanged and in
            // its given order; the key match is exact and case-sensitive.
            if (objetTri.LibelleTri != triLibelle)
            {
                return objetTri.Dossiers;
            }

            // Only the exact value "desc" sorts descending, and any other value sorts ascending.
            // Labels compare by the current culture ignoring case, and the result is a new list.
            return objetTri.LibelleSensTri == "desc"
                ? objetTri.Dossiers.OrderByDescending(d => d.Libelle, StringComparer.CurrentCultureIgnoreCase).ToList()
                : objetTri.Dossiers.OrderBy(d => d.Libelle, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        public virtual Task OnInitialiser()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Builds a new list on each call, with two entries per sort key, one for each direction,
        /// and EstCroissant giving that direction.
        /// </summary>
        protected List<ElementTri> ElementsTrisCommuns()
        {
            return new()
            {
                new ElementTri
                {
                    Nom = triDateCreation,
                    Libelle = "Date de création (du plus récent au plus ancien)",
                    EstCroissant = false
                },
                new ElementTri
                {
                    Nom = triDateCreation,
                    Libelle = "Date de création (du plus ancien au plus récent)",
                    EstCroissant = true
                },
                new ElementTri { Nom = triLibelle, Libelle = "Nom du dossier (ordre alphabétique décroissant)", EstCroissant = false },
                new ElementTri { Nom = triLibelle, Libelle = "Nom du dossier (ordre alphabétique croissant)", EstCroissant = true }
            };
        }
    }
}
