/*
 * Shows a MudBlazor dialog where a user picks one or more people from a users table. On start it
 * loads the list from a task supplied by the caller, or else from the user service for the
 * signed-in organisation, then drops excluded ids and sorts by name. Show opens the dialog, passes
 * the task, selection mode and already-chosen ids, and waits for it to close. It then returns only
 * the ids of newly chosen users, or null if the dialog was cancelled.
 */
using Authentification.Store;
using Fluxor;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Tableau;
using Partage.Helpers;
using Partage.Helpers.Modeles;
using Partage.Helpers.Services;

namespace Partage.Composants.Dialog
{
    public partial class DialogListeUtilisateurs : ComponentBase
    {
        [Inject]
        private Partage.Helpers.Services.Utilisateur ClientUtilisateur { get; set; }

        [Inject]
        private IState<AuthentificationState> AuthentificationState { get; set; }

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        public bool Chargement { get; set; }

        [Parameter]
        public List<Partage.Helpers.Modeles.Utilisateur> Utilisateurs { get; set; }

        [Parameter]
        public Task<List<Partage.Helpers.Modeles.Utilisateur>> TaskChargerUtilisateurs { get; set; }

        [Parameter]
        public bool SelectionMultiple { get; set; }

        [Parameter]
        public List<int> UtilisateursExclus { get; set; } = [];

        [Parameter]
        public List<int> Natures { get; set; }

        [Parameter]
        public List<int> Services { get; set; }

        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        [Inject]
        public BrowserService BrowserService { get; set; }

        private TableauUtilisateurs tableauUtilisateurs;
        /// <summary>
        /// Closes with the table's selected users, or an empty collection when the table or its
        /// selection is not yet available.
        /// </summary>
        private void Submit() => MudDialog.Close(DialogResult.Ok(tableauUtilisateurs?.UtilisateursSelectionnes?? []));

        private void Cancel() => MudDialog.Cancel();

        protected override async Task OnInitializedAsync()
        {
            // Chargement stays true for the whole load, so the markup can show a loading state
            // until the filtered list is ready.
            Chargement = true;
            await DialogHelper.SetHeightDialogContent(BrowserService, null);
            Authentification.Modeles.Authentification authentification = AuthentificationState.Value.Authentification;
            // A caller-supplied task takes precedence; the organisation lookup runs only when no
            // task is passed.
            if (TaskChargerUtilisateurs != null)
            {
                this.Utilisateurs = await TaskChargerUtilisateurs;
            }
            else
            {
                this.Utilisateurs = await ChargerUtilisateurs(authentification.Organisation.Identifiant);
            }



            // Drops users whose id is in UtilisateursExclus, then orders by Nom. Example: ids 1, 2
            // and 3 with [2] excluded leave 1 and 3.
            this.Utilisateurs = Utilisateurs.Where(u => !this.UtilisateursExclus.Contains(u.Identifiant)).OrderBy(u => u.Nom).ToList();
            Chargement = false;


            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Virtual, so a derived component can replace how users are fetched for an organisation.
        /// </summary>
        public virtual Task<List<Partage.Helpers.Modeles.Utilisateur>> ChargerUtilisateurs(long idOrganisation) => ClientUtilisateur.ObtenirUtilisateurs(idOrganisation);

        /// <summary>
        /// Permet de déterminer la hauteur du conteneur de la dialog
        /// </summary>
        private string DialogContentClass()
        {
            string classContenu = "dialog-content-utilisateurs";

            // FullScreen is set by Show when the device is mobile or in portrait mode.
            if (MudDialog.Options.FullScreen == true)
            {
                classContenu += " utilisateurs-mobile";
            }

            classContenu += " d-flex flex-column";
            return classContenu;
        }

        /// <summary>
        /// Permet de désactiver le bouton valider dans le cas ou aucune
        /// ligne est sélectionnée
        /// </summary>
        private bool DisableValider()
        {
            // The button stays disabled while the table or its grid has not rendered yet.
            if (tableauUtilisateurs?.DefaultGrid?.SelectedRecords == null) return true;

            return tableauUtilisateurs.DefaultGrid.SelectedRecords.Count == 0;
        }

        public static async Task<List<int>> Show(IDialogService dialogService, string libelle, bool selectionMultiple, Task<List<Partage.Helpers.Modeles.Utilisateur>> taskUtilisateurs, List<int> idsUtilisateursDejaSelectionnes)
        {
            DialogOptions options = new()
            {
                MaxWidth = MaxWidth.ExtraLarge,
                FullWidth = true,
                FullScreen = Ui.EstMobileOuPortrait()
            };

            DialogParameters<DialogListeUtilisateurs> dialogParam = new()
            {
                { x => x.TaskChargerUtilisateurs, taskUtilisateurs },
                { x => x.SelectionMultiple, selectionMultiple },
                { x => x.UtilisateursExclus, idsUtilisateursDejaSelectionnes },
            };

            DialogResult dialogResult = await dialogService.Show<DialogListeUtilisateurs>(libelle, dialogParam, options).Result;
            if (dialogResult.Canceled) return null;
            // Any result data that is not a HashSet of users is treated like a cancel.
            if (dialogResult.Data is not HashSet<Partage.Helpers.Modeles.Utilisateur> selectedData) return null;


            // Removes users who were already chosen. Example: selected 4 and 7 with 7 already
            // chosen returns [4].
            return selectedData.Where(u => !idsUtilisateursDejaSelectionnes.Contains(u.Identifiant)).Select(u => u.Identifiant).ToList();
        }
    }
}
