using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Authentification.Service;
using Authentification.Store;
using Blazored.SessionStorage;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Services;
using Newtonsoft.Json;
using Partage.Composants.BarreOutils;
using Partage.Composants.Helpers;
using Partage.Composants.Listes;
using Partage.Composants.Modeles;
using Partage.Composants.Tableau;
using Partage.Helpers;
using Partage.Helpers.Modeles;

namespace Partage.Composants
{
    ///<inheritdoc cref="Microsoft.AspNetCore.Components.ComponentBase" />
    public abstract partial class PageBase<TItem> : ComponentBase, IBrowserViewportObserver, IAsyncDisposable where TItem : IDossier
    {
        /// <summary>
        /// Code état de la page
        /// </summary>
        public abstract int Etat { get; }

        /// <summary>
        /// Convertit la recherche avancée dynamique en recherche
        /// </summary>
        public abstract Partage.Helpers.Modeles.IRecherche ConvertDynamicRecherche();

        public bool Chargement { get; set; }

        /// <summary>
        /// Charger les dossiers à l'initialisation de la page
        /// </summary>
        public bool ChargerDossierInitialisation { get; set; }

        /// <summary>
        /// Contenu de la de la page
        /// </summary>
        [Parameter]
        public RenderFragment ComposantBarreOutils { get; set; }

        /// <summary>
        /// Liste des éléments
        /// *Cette liste contient les éléments créés par le développeur.
        /// </summary>
        [Parameter]
        public RenderFragment ComposantListe { get; set; }

        [Parameter]
        public RenderFragment ComposantTableau { get; set; }

        /// <summary>
        /// Date depuis laquelle le dossier a été créé
        /// </summary>
        [Parameter]
        public string DateDebut { get; set; }

        /// <summary>
        /// Date dans laquelle le dossier a été créé
        /// </summary>
        [Parameter]
        public string DateFin { get; set; }

        /// <summary>
        /// Liste des dossiers affichés dans la liste
        /// </summary>
        public List<TItem> Dossiers { get; set; }

        /// <summary>
        /// Etats que l'on souhaite exclure en recherche
        /// </summary>
        [Parameter]
        public string Etats { get; set; }

        /// <summary>
        /// Identifiant du dossier à afficher
        /// </summary>
        [Parameter]
        public int IdentifiantDossier { get; set; }

        /// <summary>
        /// Identifiant du module
        /// </summary>
        public int IdModule { get; set; }

        /// <summary>
        /// Composant de liste
        /// </summary>
        public ListeBase<TItem> ListeBase { get; set; }

        /// <summary>
        /// Affichage de la liste en mode tableau ou liste
        /// </summary>
        public bool ModeTableau
        {
            get
            {
                // When there is no toolbar yet, or the toolbar hides the view switch, table view
                // is forced whatever was saved or set.
                if (BarreOutilsBase?.MasquerSwitchMode ?? true)
                    return true;
                return modeTableau;
            }
            set
            {
                modeTableau = value;
            }
        }

        /// <summary>
        /// Nature suivi appliqué à l'url
        /// </summary>
        [Parameter]
        public string NatureSuivi { get; set; }

        /// <summary>
        /// Liste les profils de recherche de l'utilisateur
        /// </summary>
        public List<ProfilRecherche> Profils { get; set; }

        /// <summary>
        /// Clé du mot rechercéhé
        /// </summary>
        [Parameter]
        public string Recherche { get; set; }

        /// <summary>
        /// Recherche avancée
        /// </summary>
        [Parameter]
        public object RechercheAvanceeBase { get; set; }

        /// <summary>
        /// Identifier l'initilisation effectuée
        /// </summary>
        public bool RechercheEffectuee { get; set; }

        /// <summary>
        /// Composant tableau des dossiers
        /// </summary>
        public TableauDossiersBase<TItem> TableauDossiers { get; set; }

        /// <summary>
        /// Identifies the page to the viewport service, from its subscription to its removal
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// Clé enregistrée dans la base des données de l'authentification
        /// </summary>
        protected string cleModeTableau { get; set; }

        /// <summary>
        /// Service des dialogs
        /// </summary>
        [Inject] protected IDialogService DialogService { get; set; }

        /// <summary>
        /// Injection de JSRuntime
        /// </summary>
        [Inject] protected IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Code du module
        /// </summary>
        protected string module { get; set; }

        /// <summary>
        /// Session Storage de blazor
        /// </summary>
        [Inject] protected ISessionStorageService SessionStorage { get; set; }

        /// <summary>
        /// Barre d'outils
        /// </summary>
        public BarreOutilsBase<TItem> BarreOutilsBase;

        public List<string> FiltreEtatsTextuels;

        public string FiltreNature;

        public string FiltreNatureSuivi;

        /// <summary>
        /// Liste de tous les dossiers toutes organisations confondus
        /// </summary>
        protected List<TItem> tousLesDossiers;

        /// <summary>
        /// Liste a chargé
        /// </summary>
        private bool initialiserListe;

        /// <summary>
        /// Ecran mobile
        /// </summary>
        private bool isMdAndDown;

        /// <summary>
        /// Indique une navigation depuis le tableau de bord et ne pas refaire de recherche
        /// </summary>
        private bool navigationDepuisTableauDeBordEffectue;

        /// <summary>
        /// Type d'écran mobile ou tablette
        /// </summary>
        private bool isSmallerThanMd;

        private bool isActualisation = false;


        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private Partage.Helpers.Services.ProfilRecherche ClientProfil { get; set; }
        [Inject] private IState<AuthentificationState> AuthentificationState { get; set; }
        [Inject] private HttpClient HttpClient { get; set; }
        [Inject] private IAuthService AuthService { get; set; }
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [Inject] public IBrowserViewportService BrowserViewportService { get; set; }

        private bool authorizeShouldRender = false;

        private bool modeTableau;

        /// <summary>
        /// Actualiser la page
        /// </summary>
        public virtual async Task Actualiser(bool actualisationForcee = true)
        {
            if (!ModeTableau && ListeBase is not null)
                ListeBase.Actualiser(actualiserDossiersVisibles: true, actualisationForcee: actualisationForcee);

            if (ModeTableau && TableauDossiers is not null)
            {
                await TableauDossiers?.Actualiser();
                BarreOutilsBase?.Actualiser();
            }

            StateHasChanged();
        }

        /// <summary>
        /// Actualise le dossier sur la liste affichée de la page
        /// </summary>
        /// <param name="index">Position du dossier dans la liste des dossiers</param>
        /// <param name="dossier">Nouvelle version du dossier</param>
        public void ActualiserDossierAffiche(int index, TItem dossier)
        {
            Dossiers[index] = dossier;

            // Actualise le dossier sur la page affichée
            var dossierAffiche = ListeBase.ListeDossiers.Liste.DossiersAffiches.FirstOrDefault(d => d.Identifiant == dossier.Identifiant);
            var indexAffiche = ListeBase.ListeDossiers.Liste.DossiersAffiches.IndexOf(dossierAffiche);
            if (indexAffiche >= 0)
                ListeBase.ListeDossiers.Liste.DossiersAffiches[indexAffiche] = dossier;

            ListeBase.Actualiser(actualiserDossiersVisibles: true, false);
        }

        /// <summary>
        /// Actualise le dossier sur la liste affichée de la page
        /// </summary>
        /// <param name="dossierCourant">Nouvelle version du dossier à actualiser</param>
        public void ActualiserDossiersAffiches(TItem dossierCourant)
        {
            var dossier = Dossiers.FirstOrDefault(d => d.Identifiant == dossierCourant.Identifiant);
            int index = Dossiers.IndexOf(dossier);
            if (index >= 0)
                ActualiserDossierAffiche(index, dossierCourant);
        }

        /// <summary>
        /// Affiche le composant message
        /// </summary>
        public virtual Task AfficherMessage(TItem dossier)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Permet d'afficher le tableau ou la liste
        /// </summary>
        /// <param name="modeTableau">Mode tableau</param>
        public void ChangerAffichage(bool modeTableau)
        {
            if (ModeTableau == modeTableau)
                return;

            Chargement = true;

            ModeTableau = modeTableau;

            StateHasChanged();

            // The option key depends on the current screen width, so the choice is saved
            // separately for wide and narrow screens.
            AuthentificationState.Value.Authentification.ModifierOption(ObtenirCleTableau(), ModeTableau.ToString());

            // Saving is started but not awaited, so Chargement is cleared and the page redrawn
            // before the save completes, and a failed save is not reported here.
            Authentification.Modeles.Authentification.EnregistrerOptionsAsync(AuthentificationState.Value, HttpClient, null, SessionStorage);

            Chargement = false;

            StateHasChanged();

            // Returning to list view asks OnAfterRenderAsync to initialise the list once it has
            // been rendered.
            if (!ModeTableau)
                initialiserListe = true;
        }

        /// <summary>
        /// Charge les dossiers de la page dans Dossiers, selon la recherche en cours ; le module de la page le fournit
        /// </summary>
        public abstract Task ChargerDossiers();

        /// <summary>
        /// Ouvre le dialog de recherche avancée du module ; le module de la page le fournit
        /// </summary>
        public abstract Task<DialogResult> OuvrirDialogRechercheAvanceeModule(string titre, DialogParameters<RechercheAvancee.RechercheAvanceeBase<IRecherche>> parametres, DialogOptions options);

        public virtual Task ActualiserDossiers()
        {
            // This flag is never reset here, so once a refresh has run
            // IsNavigationDepuisTableauDeBord stays false for the life of the page.
            isActualisation = true;
            return ChargerDossiers();
        }

        public List<string> EtatsRecherches()
        {
            // For example "A,B" gives ["A", "B"]; a null Etats gives an empty list. Parts are not
            // trimmed and empty parts are kept.
            return Etats?.Split(",").ToList() ?? new List<string>();
        }

        public virtual Task GestionProfilsPredefinis()
        {
            return Task.CompletedTask;
        }

        public string NatureSuiviRecherches()
        {
            return NatureSuivi;
        }

        public Task NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
        {
            isSmallerThanMd = Partage.Helpers.Ui.IsSmallerThanMd(browserViewportEventArgs.BrowserWindowSize);
            isMdAndDown = Partage.Helpers.Ui.IsMdAndDown(browserViewportEventArgs.BrowserWindowSize);
            // A width change can switch between the wide and narrow saved keys, so the view mode
            // is read again.
            DefinirModeTableau();
            return InvokeAsync(StateHasChanged);
        }
        ResizeOptions IBrowserViewportObserver.ResizeOptions { get; }

        /// <summary>
        /// The page left no longer follows the viewport
        /// </summary>
        public async ValueTask DisposeAsync() => await BrowserViewportService.UnsubscribeAsync(this);

        /// <summary>
        /// Evènement appelé par les listes pour actualiser la page mère
        /// </summary>
        public void OnChargerDossiers(bool setChargement = true)
        {
            if (setChargement)
                Chargement = false;

            if (!ModeTableau)
                ListeBase.ListeDossiers.Liste.Actualiser();

            StateHasChanged();
        }

        /// <summary>
        /// Gestion des paramètres envoyés depuis le tableau de bord
        /// </summary>
        protected async Task GestionNavigationDepuisTableauDeBord(Partage.Helpers.Modeles.IRecherche recherche, bool activerRecherchePerso = false)
        {
            // The address filters are applied only once; later calls in table view reset the
            // toolbar filters instead.
            if (navigationDepuisTableauDeBordEffectue)
            {
                if (ModeTableau)
                    await BarreOutilsBase.BoutonReinitialiser.Executer();

                return;
            }

            FiltreEtatsTextuels = EtatsRecherches();
            FiltreNature = NatureSuiviRecherches();


            // Si pas d'état on réinitialise le filtre étape en recherche dynamique
            if (!FiltreEtatsTextuels.Any() && TableauDossiers != null)
            {
                await TableauDossiers.DefaultGrid.ClearFilteringAsync();
            }

            // Si recherche avec un état on passe en mode de recherche perso
            if (FiltreEtatsTextuels.Any() | activerRecherchePerso)
            {
                // The profile with identifier -3 is used as the personal search. If it is missing,
                // the state filter is not turned into a search.
                var rechercheConfiguration = Profils.FirstOrDefault(p => p.Identifiant == -3);

                // Si on a trouvé la recherche perso
                if (rechercheConfiguration != null)
                {
                    rechercheConfiguration.Recherche = recherche;
                    rechercheConfiguration.IsHidden = false;
                    await BarreOutilsBase.SelectFiltre.SelectionnerRechercheAvancee(rechercheConfiguration.Identifiant, false);
                }
            }

            navigationDepuisTableauDeBordEffectue = true;

            // Réinitialisation des dates
            DateDebut = null;
            DateFin = null;
        }

        /// <summary>
        /// Gestion des paramètres de la date sur la ligne de commande
        /// </summary>
        /// <param name="rechercheConfigurationDate"></param>
        protected bool GestionParametresDate(RechercheConfigurationDate rechercheConfigurationDate)
        {
            if (string.IsNullOrEmpty(DateDebut) && string.IsNullOrEmpty(DateFin))
                return false;

            // Any date in the address switches the search to a period, even if neither date can be
            // parsed.
            rechercheConfigurationDate.Code = CodeDate.Periode;

            DateTime date;
            if (!string.IsNullOrEmpty(DateDebut) && DateTime.TryParse(DateDebut, out date))
                rechercheConfigurationDate.DateDebut = date;
            if (!string.IsNullOrEmpty(DateFin) && DateTime.TryParse(DateFin, out date))
                rechercheConfigurationDate.DateFin = date.AddDays(1).AddSeconds(-1);

            return true;
        }

        /// <summary>
        /// Permet d'initialiser le composant après obtention du DOM de la page Web
        /// </summary>
        /// <param name="firstRender">Premier rendu</param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Subscribing with fireImmediately sends a first size notification, which sets
                // isSmallerThanMd and reloads the view mode.
                await BrowserViewportService.SubscribeAsync(this, fireImmediately: true);
            }

            if (initialiserListe && ListeBase is not null)
            {
                // The list component exists only after rendering, so its initialisation waits for
                // a render after list view is chosen.
                await ListeBase.ListeDossiers.Liste.Initialiser();
                initialiserListe = false;
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Initialisation des dossiers
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The first call uses the wide key, since isSmallerThanMd has not been set by a
            // viewport event yet.
            DefinirModeTableau();

            Chargement = true;

            // Mettez à jour le système de gestion d'état.
            StateHasChanged();

            // The finally block always allows rendering again and clears Chargement, even after an
            // early return (a failed login to the case's organisation) or an exception during loading.
            try
            {
                // Redirection poru ceux qui utilisent des accounts
                if (IdentifiantDossier > 0)
                {
                    var jsonMessage = await HttpClient.GetStringAsync($"api/message/{IdentifiantDossier}");
                    dynamic data = JsonConvert.DeserializeObject(jsonMessage);

                    if (data != null)
                    {
                        // If the file belongs to another organisation, the user logs in to it with the
                        // API key and initialisation starts again. If login fails, the page stops with
                        // nothing loaded, and the finally below lets it render.
                        if (data.identifiantDestinataire != AuthentificationState.Value.Authentification.Organisation.Identifiant)
                        {
                            var jsonOrganisation = await HttpClient.GetStringAsync(string.Format("api/organisation/{0}", data.identifiantDestinataire));
                            dynamic organisation = JsonConvert.DeserializeObject(jsonOrganisation);
                            var connecte = await AuthService.LoginAvecApiKey(AuthentificationState.Value.Authentification.ApiKey, string.Format("{0}", organisation.identifiantSpecifique));
                            if (connecte)
                            {
                                StateHasChanged();
                                await OnInitializedAsync();
                            }
                            return;
                        }
                        else
                        {
                            var urlCourant = ConvertirEtatPourUrl(Etat);
                            var url = ConvertirEtatPourUrl((int)data.etat);

                            // If the file's state belongs to another page, the user is sent to that
                            // page without loading this one.
                            if (urlCourant != url && !String.IsNullOrEmpty(url))
                            {
                                var urlDossier = ObtenirUrlDossierPourEtat(IdentifiantDossier, (int)data.etat);
                                if (!string.IsNullOrEmpty(urlDossier))
                                {
                                    NavigationManager.NavigateTo(urlDossier, false);
                                    return;
                                }
                            }
                        }
                    }
                }
                var browserViewportSize = await BrowserViewportService.GetCurrentBrowserWindowSizeAsync();
                isMdAndDown = Partage.Helpers.Ui.IsMdAndDown(browserViewportSize);

                // Profil recherche dynamique
                if (!ClientProfil.IsCache(IdModule, Etat))
                {
                    await GestionProfilsPredefinis();
                }

                if (!BarreOutilsBase.MasquerFiltreProfil)
                {
                    // Chargement des profils de recherche
                    await BarreOutilsBase.SelectFiltre.ChargerProfils(true);

                    // Par défaut la première recherche (prioritaires puis prédéfinies)
                    RechercheAvanceeBase = Profils.FirstOrDefault(p => p.Identifiant > 0)?.Recherche ?? Profils.FirstOrDefault()?.Recherche;
                }

                /* Récupère les filtres : Etat (texte), Nature
                 * Attention les filtres sont remis à null après être appliqués dans les lisgtes et tableaux
                 */
                FiltreEtatsTextuels = EtatsRecherches();
                FiltreNatureSuivi = NatureSuiviRecherches();

                if (ChargerDossierInitialisation)
                {
                    if (ModeTableau)
                        TableauDossiers.DesactiverShouldRender = true;

                    await ChargerDossiers();

                    // A shared refresh hook is pointed at this page so other code can reload its
                    // files.
                    Partage.Helpers.Ui.ActualiserLien = ActualiserDossiers;
                }

                // Actualisation de la liste si mode tableau
                if (ModeTableau)
                    await TableauDossiers.AppliquerLesFiltres();

                // S'il y a un identifiant de dossier , on ouvre la modal du dossier
                if (IdentifiantDossier > 0)
                {
                    var dossier = Dossiers != null ? Dossiers.Find(d => d.Identifiant == IdentifiantDossier) : default;
                    if (dossier != null)
                    {
                        // The browser address is changed to the module label, lowercased with "ix"
                        // removed, before the file's message is shown.
                        await JsRuntime.InvokeVoidAsync("ChangeUrl", Module.Core.Cache.ObtenirModule(IdModule).Libelle.ToLower().Replace("ix", ""));

                        await AfficherMessage(dossier);

                        await base.OnInitializedAsync();
                    }
                }
            }
            finally
            {
                authorizeShouldRender = true;

                // Désactive le style "display none"
                if (ModeTableau)
                    TableauDossiers.DesactiverShouldRender = false;

                Chargement = false;
            }
        }

        protected virtual string ObtenirUrlDossierPourEtat(int identifiantDossier, int etat)
        {
            return null;
        }

        protected virtual string ConvertirEtatPourUrl(int etat)
        {
            return null;
        }

        protected override bool ShouldRender()
        {
            // Rendering is blocked until OnInitializedAsync has finished or failed, so partly
            // loaded state is never drawn.
            if (!authorizeShouldRender)
                return false;
            return base.ShouldRender();
        }

        private void DefinirModeTableau()
        {
            // Without a key, the current mode is kept and nothing is loaded or saved.
            if (string.IsNullOrEmpty(cleModeTableau))
                return;

            var mode = AuthentificationState.Value.Authentification.Options.FirstOrDefault(o => o.Cle == ObtenirCleTableau());

            if (mode is not null)
            {
                // A saved value counts as table view only when it reads "true", in any letter
                // case.
                ModeTableau = string.Equals(mode.Valeur, "true", StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // With no saved choice, wide screens default to table view and narrow ones to list
                // view.
                ModeTableau = !isSmallerThanMd;
            }

            if (!ModeTableau)
                initialiserListe = true;
        }

        private string ObtenirCleTableau()
        {
            // Narrow screens use the key with "-lower-md" added, so each width class keeps its own
            // choice.
            return !isSmallerThanMd ? cleModeTableau : cleModeTableau + "-lower-md";
        }

        public bool IsNavigationDepuisTableauDeBord()
        {
            // A refresh started through ActualiserDossiers counts as no longer coming from the
            // dashboard.
            if (isActualisation)
                return false;
            return navigationDepuisTableauDeBordEffectue;
        }
    }
}
