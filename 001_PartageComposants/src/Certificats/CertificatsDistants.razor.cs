/*
 * Code-behind for a grid of a user's certificates held on the server. It loads them over HTTP on
 * initialization, uploads .pfx or .p12 files to add entries, and deletes the selected rows after a
 * confirmation dialog. The local Liste is updated after each successful server call instead of
 * being reloaded, and the grid is then refreshed. The user id is resolved once at initialization,
 * from the IdUtilisateur parameter or the authentication state, and later uploads reuse it. Row
 * selection updates the counter behind the delete button and notifies the parent through OnChange.
 */
using MudBlazor;
using Partage.Composants.Modeles;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http.Json;
using Newtonsoft.Json;
using Partage.Composants.Helpers;
using Partage.Helpers.Extensions;

namespace Partage.Composants.Certificats
{
    public partial class CertificatsDistants
    {
        [Parameter]
        public bool Modification { get; set; } = false;
        [Parameter]
        public EventCallback OnChange { get; set; }
        public List<Certificat> Liste { get; set; } = new List<Certificat>();
        public string ValeurRecherche { get; set; } = string.Empty;
        /// <summary>
        /// Passed to the file input so that the browser picker offers only .pfx and .p12 files.
        /// </summary>
        private readonly Dictionary<string, object> browseAttributes = new Dictionary<string, object>()
        {
            { "accept", ".pfx,.p12" },
        };



        [Parameter]
        public int IdUtilisateur { get; set; }
        private bool chargement = false;
        /// <summary>
        /// Set in OnInitializedAsync and 0 until then, so upload URLs depend on initialization
        /// having run.
        /// </summary>
        private long idUtilisateur = 0;


        [Inject]
        private Fluxor.IState<Authentification.Store.AuthentificationState> AuthentificationState { get; set; }
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private HttpClient HttpClient { get; set; }
        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        public SfGrid<Certificat> DefaultGrid { get; set; }


        /// <summary>
        /// Returns true only when the confirmation dialog closes without being cancelled, and the
        /// question is shown through the dialog's ContentText parameter.
        /// </summary>
        public async Task<bool> DemanderValidation(string titre, string question)
        {
            var parameters = new DialogParameters { { "ContentText", question } };

            var dialogueValidation = DialogService.Show<ConfirmationDialog>(titre, parameters);
            var result = await dialogueValidation.Result;
            if (result.Canceled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drives the disabled state of the delete button and is refreshed on every row selection
        /// or deselection and after a delete.
        /// </summary>
        private int selectedRows = 0;

        public async Task Supprimer()
        {
            if (!DefaultGrid.SelectedRecords.Any())
            {
                Snackbar.Add("Aucun certificat sélectionné", Severity.Warning);
                return;
            }

            bool valide = await DemanderValidation("Suppression", ResourcesHelper.AdapterEtesVousSur(PartageResources.ConfirmationSuppressionCertificats));
            if (!valide)
            {
                return;
            }

            // Each selected certificate is deleted with its own request. A failure is reported and
            // skipped, so the other certificates are still removed and the failed one stays in
            // Liste.
            foreach (Certificat? cert in DefaultGrid.SelectedRecords)
            {
                var reponse = await HttpClient.DeleteAsync($"api/certificats/{cert.Identifiant}");
                if (!reponse.IsSuccessStatusCode)
                {
                    Snackbar.Add("Une erreur est survenue lors de la suppression du certificat " + cert.NomConvivial, Severity.Error);
                    continue;
                }

                Liste.Remove(cert);
                Snackbar.Add("Le certificat " + cert.NomConvivial + " a été correctement supprimée", Severity.Success);
            }

            StateHasChanged();
            await DefaultGrid.Refresh();
            // Recomputed after the refresh so that the delete button state follows the grid's
            // current selection.
            selectedRows = DefaultGrid.SelectedRecords.Count;
        }



        protected override async Task OnInitializedAsync()
        {
            // A positive IdUtilisateur parameter takes precedence, and zero or a negative value
            // falls back to the logged-in user. For example, an IdUtilisateur of 0 loads the
            // current user's certificates.
            idUtilisateur = IdUtilisateur > 0 ? IdUtilisateur : AuthentificationState.Value.Authentification.Utilisateur.Identifiant;

            chargement = true;
            string reponse = await HttpClient.GetStringAsync($"api/certificats/{idUtilisateur}");
            Liste = JsonConvert.DeserializeObject<List<Certificat>>(reponse);
            chargement = false;
        }

        private async Task Ajouter(InputFileChangeEventArgs e)
        {
            Console.WriteLine("Ajouter");
            Console.WriteLine($"idUtilisateur : {idUtilisateur}");
            Console.WriteLine($"IdUtilisateur : {IdUtilisateur}");

            // At most 100 files are taken per change and each upload is handled on its own. An
            // empty body or a non-success status skips that file with an error message, while the
            // others are still added.
            foreach (var file in e.GetMultipleFiles(100))
            {
                var response = await HttpClient.UploadFile(file, $"MonProfil/AjouterCertificat?idUsr={idUtilisateur}", "fileUpload");
                var data = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(data) || !response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Impossible d'ajouter le certificat", Severity.Error);
                    continue;
                }
                Certificat certificat = JsonConvert.DeserializeObject<Certificat>(data);
                Liste.Add(certificat);
                Snackbar.Add("Certificat ajouté avec succès", Severity.Success);
            }

            StateHasChanged();
            DefaultGrid.Refresh();
        }

        /// <summary>
        /// Keeps the selection count current for the delete button and lets the parent react to the
        /// change.
        /// </summary>
        private async Task OnSelectRow()
        {
            selectedRows = DefaultGrid.SelectedRecords.Count;
            await OnChange.InvokeAsync();
        }


        private async Task SearchKeyUp(string text)
        {
            if (DefaultGrid is null)
            {
                return;
            }

            // Waits 500 ms before passing the lowercased text to the grid search.
            await Task.Delay(500);
            text = text.ToLower();
            await DefaultGrid.SearchAsync(text);
        }
    }

}
