/*
 * Renders an advanced-search dialog in which the user picks a search profil, edits criteria
 * supplied by the derived component through ChildContent, and creates, resets, saves, renames or
 * deletes profils through ProfilRechercheClient. The render tree is built by hand and has four
 * parts: a profil selector that receives this instance as a cascading value, a row of icon buttons
 * with tooltips, the criteria area, and the search and cancel actions. Shared state lives in
 * ProfilSelectionne, Profils and Recherche. Every profil switch goes through ChangeProfil, which
 * awaits the virtual OnChangeProfil hook. Valider closes the dialog with the current Recherche,
 * tagged through the abstract IsEqualsRecherche, while Close returns only the refreshProfils flag.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Module.Core.Modeles;
using MudBlazor;
using Newtonsoft.Json;
using Partage.Composants.Champs;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Partage.Helpers.Modeles;
using Partage.Helpers.Services;
using ProfilRecherche = Partage.Helpers.Modeles.ProfilRecherche;
using ProfilRechercheClient = Partage.Helpers.Services.ProfilRecherche;

namespace Partage.Composants.RechercheAvancee;

/// <typeparam name="TItem">
/// Doit être un objet ayant hérité de IRecherche.
/// </typeparam>
public abstract class RechercheAvanceeBase<TItem> : ComponentBase
    where TItem : IRecherche
{
    /// <summary>
    /// Permet de savoir si une modification de profil a été effectuée.
    /// </summary>
    private bool refreshProfils;

    /// <summary>
    /// True only while ChangeProfil awaits the hook; BoutonSauvegardeDisabled reads it so the save
    /// button stays disabled for any render that happens during a profil switch.
    /// </summary>
    private bool onChangeProfil;
    /// <summary>
    /// Emptied by ChangeProfil at each profil switch.
    /// </summary>
    private List<IdLibelle> typeSignatures = new();
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so it stays null until the first render;
    /// RenommerProfil relies on it to refresh the label shown in the selector.
    /// </summary>
    protected SelectProfil<TItem> selectProfil;
    private ProfilRecherche profil;
    /// <summary>
    /// Protected so derived components can set it; while true the criteria field renders a
    /// Chargement component in place of ChildContent.
    /// </summary>
    protected bool chargementCriteresRecherche;

    #region Attributes

    /// <summary>
    /// Used by SupprimerProfil to adapt the confirmation question text.
    /// </summary>
    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    /// <summary>
    /// Dialog instance cascaded by MudBlazor when the component is shown as a dialog; Close and
    /// Valider close it with their result, and its Id targets the aria label on first render.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Criteria editors of the derived component, rendered inside the criteria field.
    /// </summary>
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public EventCallback OnSelectProfil { get; set; }

    /// <summary>
    /// Copied into profils built by NouveauProfil and into the clone sent by the parameterless
    /// SauvegarderProfil.
    /// </summary>
    [Parameter]
    public int Etat { get; set; }

    /// <summary>
    /// Passed to the constructor of each profil created through NouveauProfil.
    /// </summary>
    [Parameter]
    public int IdModule { get; set; }

    /// <summary>
    /// Mutated in place (Add, Remove, Recherche replaced on an entry) and also handed to
    /// SelectProfil as its Options, so both the selector and the list instance passed in see every
    /// change.
    /// </summary>
    [Parameter]
    public List<ProfilRecherche> Profils { get; set; } = new();

    /// <summary>
    /// Current search; replaced after a successful save by the converted saved version, and
    /// returned as dialog data by Valider with IdProfil and RefreshProfils set.
    /// </summary>
    [Parameter]
    public IRecherche Recherche { get; set; }

    /// <summary>
    /// OnInitialized swaps this for the matching instance from Profils, so later edits to its
    /// Libelle or Recherche also appear in the list.
    /// </summary>
    [Parameter]
    public ProfilRecherche ProfilSelectionne { get; set; }

    [Inject]
    public ISnackbar Snackbar { get; set; }

    [Inject]
    public IDialogService DialogService { get; set; }

    /// <summary>
    /// Performs the save, rename and delete calls; after a change, the static ViderCache is called
    /// on the same type.
    /// </summary>
    [Inject]
    public ProfilRechercheClient ClientProfil { get; set; }

    [Inject]
    public BrowserService BrowserService { get; set; }

    #endregion Attributes

    #region Methods

    /// <summary>
    /// Returns refreshProfils as the dialog data, so on cancel the caller receives a bool instead
    /// of the search.
    /// </summary>
    private void Close()
    {
        MudDialog.Close(DialogResult.Ok(refreshProfils));
    }

    /// <summary>
    /// Recharge le profil de recherche.
    /// La méthode OnChangeProfil peut être heritée par l'application mère pour ajouter un comportement spécifique.
    /// </summary>
    /// <param name="profil"></param>
    private async Task ChangeProfil(ProfilRecherche profil)
    {
        // Set before the await so any render during the hook sees the save button disabled.
        onChangeProfil = true;
        typeSignatures.Clear();

        // The hook runs before ProfilSelectionne is reassigned, so during it ProfilSelectionne
        // still holds the previous profil while the parameter holds the new one.
        await OnChangeProfil(profil);
        // on envoi la requête de l'utilisateur de recherche au composant mère
        // pour qu'il applique le profil dans le tableau.

        ProfilSelectionne = profil;
        onChangeProfil = false;

        // Forces a re-render so the button states are recomputed now that onChangeProfil is false
        // again.
        StateHasChanged();
    }

    /// <summary>
    /// Re-runs the hook with the current selection without changing ProfilSelectionne or
    /// onChangeProfil; restoring the criteria is left to the derived OnChangeProfil.
    /// </summary>
    private Task ReinitialiserProfil()
    {
        // The task is returned to the click handler, which renders once it completes and passes
        // on any exception.
        return OnChangeProfil(ProfilSelectionne);
    }

    /// <summary>
    /// Ferme la popup et retourne la nouvelle recherche à appliquer.
    /// </summary>
    private async Task Valider()
    {
        // A selected profil with Identifiant -3 has IsHidden cleared here; the same identifiant is
        // written to Recherche.IdProfil below when the search differs from the profil's own.
        if (ProfilSelectionne.Identifiant == -3)
        {
            ProfilSelectionne.IsHidden = false;
        }

        // The save question is asked only when the JSON text of the profil's Recherche differs
        // from that of the current Recherche, so every serialized property, and its order, counts.
        if (ProfilSelectionne.IsNouveau)
        {
            // Nouveau profil non sauvegardé, question à l'user pour savoir s'il veut sauvegarder ce nouveau profil
            if (JsonConvert.SerializeObject(ProfilSelectionne.Recherche) != JsonConvert.SerializeObject(Recherche))
            {
                var parameters = new DialogParameters { { "ContentText", "Voulez-vous enregistrer les modifications du nouveau profil ?" } };
                // Awaiting Result waits until the confirmation dialog is closed.
                var dialog = await DialogService.Show<ConfirmationDialog>("Sauvegarde", parameters).Result;

                if (!dialog.Canceled)
                {
                    // The Recherche instance itself is stored on the profil, and CreerProfil then
                    // re-selects that profil through ChangeProfil.
                    ProfilSelectionne.Recherche = Recherche;
                    await CreerProfil(ProfilSelectionne);
                }
            }

            // Cleared whether or not the user agreed, so the question is not asked again for this
            // profil.
            ProfilSelectionne.IsNouveau = false;
        }

        ProfilRechercheClient.ViderCache();

        // Example: the user selects profil 12 and then edits a criterion, so IsEqualsRecherche
        // returns false and IdProfil becomes -3 instead of 12.
        if (IsEqualsRecherche(ProfilSelectionne.Recherche, Recherche))
        {
            Recherche.IdProfil = ProfilSelectionne.Identifiant;
        }
        else
        {
            Recherche.IdProfil = -3;
        }

        // Lets the caller know the profil list changed, even when the dialog closes with a search.
        Recherche.RefreshProfils = refreshProfils;

        MudDialog.Close(DialogResult.Ok(Recherche));
    }

    /// <summary>
    /// Asks for a name; if the dialog is cancelled or the name is null or empty, it returns with
    /// nothing changed.
    /// </summary>
    private async Task NouveauProfil()
    {
        var dialog = await DialogService.Show<NouveauProfil>(PartageResources.NouveauProfil, new DialogOptions
        {
            MaxWidth = MaxWidth.Medium,
            FullWidth = true,
            BackdropClick = false
        }).Result;

        if (dialog.Canceled)
        {
            return;
        }

        var name = dialog.Data?.ToString();

        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        var nouveauProfil = new ProfilRecherche(name, Etat, IdModule);
        // IsNouveau makes Valider later offer to save the criteria, and makes
        // BoutonSauvegardeDisabled skip its equality check.
        nouveauProfil.IsNouveau = true;
        // Set before the save attempt, so it stays true even if the server rejects the profil.
        refreshProfils = true;
        await CreerProfil(nouveauProfil);
    }

    /// <summary>
    /// Créer un nouveau profil de recherche puis le selectionne.
    /// </summary>
    /// <param name="nouveauProfil"></param>
    private async Task CreerProfil(ProfilRecherche nouveauProfil)
    {
        // On failure the server message is shown, and Profils and the selection are left as they
        // were.
        var reponse = await ClientProfil.SauvegarderProfil(nouveauProfil);

        if (!reponse.success)
        {
            Snackbar.Add(reponse.message, Severity.Error);
            return;
        }

        ProfilRechercheClient.ViderCache();

        // The profil is appended locally instead of reloading, so the select shows it immediately;
        // a new profil saved again from Valider is already listed.
        if (!Profils.Contains(nouveauProfil))
            Profils.Add(nouveauProfil);
        // Runs the hook with the new profil and makes it the selection.
        await ChangeProfil(nouveauProfil);
    }

    /// <summary>
    /// Le bouton est désactive si le profil sélectionné est un profil standard ou a l'identifiant -1.
    /// </summary>
    /// <returns></returns>
    private bool BoutonProfilDisabled()
    {
        // Returns false when nothing is selected, so rename and delete are enabled in that case;
        // BoutonSauvegardeDisabled handles null on its own.
        return ProfilSelectionne is not null && (ProfilSelectionne.Predefini || ProfilSelectionne.Identifiant == -1);
    }

    /// <summary>
    /// Le bouton est désactive si la recherche du profil est identique à la recherche de l'user.
    /// </summary>
    /// <returns></returns>
    private bool BoutonSauvegardeDisabled()
    {
        if (ProfilSelectionne is null)
        {
            return true;
        }

        var profilIdentique = false;

        // New profils skip the JSON comparison, so for them save is disabled only by the other two
        // conditions.
        if (!ProfilSelectionne.IsNouveau)
        {
            string criteres = JsonConvert.SerializeObject(ProfilSelectionne.Recherche);
            string recherche = JsonConvert.SerializeObject(Recherche);

            profilIdentique = criteres == recherche;
        }

        // Example: a predefined profil disables save whatever the criteria; a saved custom profil
        // whose criteria still serialize the same as Recherche also disables it.
        return BoutonProfilDisabled() || onChangeProfil || profilIdentique;
    }

    /// <summary>
    /// Sauvegarde le profil dans la bdd et actualise la valeur de la recherche.
    /// </summary>
    /// <returns></returns>
    private async Task<bool> SauvegarderProfil()
    {
        // Cleared on the selected instance first, so Valider will not ask again; the clone then
        // carries the current Etat and a copy of Recherche without touching the selection before
        // the server answers.
        ProfilSelectionne.IsNouveau = false;
        var newProfil = ProfilSelectionne.Clone();
        newProfil.Etat = Etat;
        newProfil.Recherche = Recherche.Clone();
        return await SauvegarderProfil(newProfil);
    }

    /// <summary>
    /// Sauvegarde les modifications d'un profil
    /// </summary>
    /// <param name="profil"></param>
    /// <returns></returns>
    private async Task<bool> SauvegarderProfil(ProfilRecherche profil)
    {
        var reponse = await ClientProfil.SauvegarderProfil(profil);

        if (reponse.success)
        {
            // ConvertirRecherche turns the profil's stored search into the derived IRecherche
            // type; the list entry and the selection each get their own clone, so later edits to
            // Recherche leave them unchanged and the save button's comparison stays meaningful.
            var recherche = ConvertirRecherche(profil.Recherche);
            recherche.IdProfil = profil.Identifiant;
            Recherche = recherche;
            // When the selection is the list instance set up by OnInitialized, this line and the
            // next update the same object, and the next line's clone is the one kept.
            Profils.FirstOrDefault(p => p.Identifiant == profil.Identifiant).Recherche = recherche.Clone();
            ProfilSelectionne.Recherche = recherche.Clone();
            Snackbar.Add(string.Format(PartageHelpersResources.ConfirmationSauvegardeProfil, profil.Libelle), Severity.Success);
        }
        else
        {
            Snackbar.Add(reponse.message, Severity.Error);
        }

        return reponse.success;
    }

    /// <summary>
    /// Met à jour le titre du profil en cours
    /// </summary>
    private async Task RenommerProfil()
    {
        var parameters = new DialogParameters();
        var oldName = ProfilSelectionne.Libelle;
        // The current name is passed so the naming dialog can show it.
        parameters.Add("NomActuelDuProfil", oldName);

        var dialog = await DialogService.Show<NouveauProfil>(PartageResources.NomDialogRenommageProfilRecherche, parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.Medium,
            FullWidth = true,
            BackdropClick = false
        }).Result;

        if (dialog.Canceled)
        {
            return;
        }

        var newName = dialog.Data?.ToString();

        var reponse = await ClientProfil.Renommer(ProfilSelectionne.Identifiant, newName);

        if (!reponse.success)
        {
            Snackbar.Add(reponse.message, Severity.Error);
            return;
        }

        // The local label changes only after the server accepts the rename; the re-render and
        // ActualiserNomProfil then refresh the page and the selector's displayed entry.
        ProfilSelectionne.Libelle = newName;
        StateHasChanged();
        selectProfil.ActualiserNomProfil(ProfilSelectionne);
        Snackbar.Add(string.Format(PartageResources.SuccessRenommageProfilRecherche, oldName, newName), Severity.Success);
    }

    /// <summary>
    /// Demande confirmation à l'user avant de supprimer le profil.
    /// </summary>
    /// <returns></returns>
    private async Task SupprimerProfil()
    {
        // Nothing is deleted unless the user confirms.
        var validation = await DemanderValidation($"Suppression du profil de recherche", ResourcesHelper.AdapterEtesVousSur(PartageResources.ConfirmationSuppressionProfil));

        if (!validation)
        {
            return;
        }

        var reponse = await ClientProfil.SupprimerProfil(ProfilSelectionne);

        if (!reponse.success)
        {
            Snackbar.Add(reponse.message, Severity.Error);
            return;
        }

        // Reads Libelle before the profil leaves the list, so the message names the deleted
        // profil.
        Snackbar.Add(string.Format(PartageHelpersResources.ConfirmationSuppressionProfil, ProfilSelectionne.Libelle), Severity.Success);

        Profils.Remove(ProfilSelectionne);
        refreshProfils = true;

        // Selects the first remaining profil; on an empty list FirstOrDefault yields null, which
        // goes to the hook and into ProfilSelectionne.
        await ChangeProfil(Profils.FirstOrDefault());
    }

    /// <summary>
    /// Demande à l'user une confirmation
    /// </summary>
    /// <param name="titre"></param>
    /// <param name="question"></param>
    /// <returns></returns>
    public async Task<bool> DemanderValidation(string titre, string question)
    {
        var parameters = new DialogParameters();
        parameters.Add("ContentText", question);
        var result = await DialogService.Show<ConfirmationDialog>(titre, parameters).Result;
        return (!result.Canceled);
    }

    /// <summary>
    /// Runs once: it defaults the selection to the first profil, then replaces it with the instance
    /// from Profils that has the same Identifiant. Example: the parent passes a separate object
    /// with Identifiant 7, and the list's own object with Identifiant 7 is used instead.
    /// </summary>
    protected override void OnInitialized()
    {
        if (ProfilSelectionne is null)
        {
            ProfilSelectionne = Profils.FirstOrDefault();
        }

        // On écrase le profil sélectionné avec son équivalent dans la
        // liste des profils disponibles de l'utilisateur.
        // Comme ça, il a le profil de recherche correpsondant également.
        var memeProfilSelectionné = Profils.FirstOrDefault(p => p.Identifiant == ProfilSelectionne.Identifiant);

        if (memeProfilSelectionné is not null)
        {
            ProfilSelectionne = memeProfilSelectionné;
        }
        else
        {
            // When no identifiant matches, the list entry with Identifiant -3 becomes the
            // selection and receives a clone of the current Recherche, so its criteria start equal
            // to the search.
            ProfilSelectionne = Profils.Find(p => p.Identifiant == -3);
            ProfilSelectionne.Recherche = Recherche.Clone();
        }

        base.OnInitialized();
    }

    /// <summary>
    /// Passed to MudDialog as UserAttributes so the rendered dialog carries an aria-label.
    /// </summary>
    private Dictionary<string, object> UserAttributes()
    {
        return new Dictionary<string, object> { { "aria-label", "ixbus-dialog" } };
    }

    #endregion Methods

    #region VirtualMethods

    [Inject] public IJSRuntime JsRuntime { get; set; }

    /// <summary>
    /// These JavaScript functions must be defined on the page. The dialog label is set only once,
    /// while the other calls run after every render so that elements added by later renders are
    /// covered too.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await JsRuntime.InvokeVoidAsync("setDialogAriaLabel", MudDialog.Id.ToString(), "Dialog recherche avancée");
        }

        await JsRuntime.InvokeVoidAsync("setAccessibilityRole");
        await JsRuntime.InvokeVoidAsync("setNumericFieldAriaLabel");
        // Runs after every render; the style block refers to the CSS variable named by
        // DialogHelper.CssHeightDialogContent on smaller screens.
        await DialogHelper.SetHeightDialogContent(BrowserService);
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Méthode à override dans l'application mère
    /// </summary>
    /// <param name="profil"></param>
    /// <returns></returns>
    public virtual Task OnChangeProfil(ProfilRecherche profil)
    {
        return Task.CompletedTask;
    }

    #endregion VirtualMethods

    #region AbstractMethods

    /// <summary>
    /// Receives a profil's stored search and must return it as the derived IRecherche;
    /// SauvegarderProfil then sets its IdProfil and stores clones of it.
    /// </summary>
    protected abstract IRecherche ConvertirRecherche(dynamic recherche);

    /// <summary>
    /// Valider uses the result to choose between the selected profil's Identifiant and -3 for
    /// Recherche.IdProfil.
    /// </summary>
    protected abstract bool IsEqualsRecherche(dynamic dynProfilRecherche, IRecherche recherche);

    #endregion AbstractMethods

    #region Rendu

    /// <summary>
    /// SVG path markup passed as the Icon parameter of the profil buttons and, for IconeAnnuler, of
    /// the cancel button.
    /// </summary>
    private const string IconeNouveau = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 2c-1.1 0-1.99.9-1.99 2L4 20c0 1.1.89 2 1.99 2H18c1.1 0 2-.9 2-2V8l-6-6H6zm7 7V3.5L18.5 9H13z\"/>";
    private const string IconeReinitialiser = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 6v3l4-4-4-4v3c-4.42 0-8 3.58-8 8 0 1.57.46 3.03 1.24 4.26L6.7 14.8c-.45-.83-.7-1.79-.7-2.8 0-3.31 2.69-6 6-6zm6.76 1.74L17.3 9.2c.44.84.7 1.79.7 2.8 0 3.31-2.69 6-6 6v-3l-4 4 4 4v-3c4.42 0 8-3.58 8-8 0-1.57-.46-3.03-1.24-4.26z\"/>";
    private const string IconeSauvegarder = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 3H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V7l-4-4zm-5 16c-1.66 0-3-1.34-3-3s1.34-3 3-3 3 1.34 3 3-1.34 3-3 3zm3-10H5V5h10v4z\"/>";
    private const string IconeRenommer = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18.41 5.8L17.2 4.59c-.78-.78-2.05-.78-2.83 0l-2.68 2.68L3 15.96V20h4.04l8.74-8.74 2.63-2.63c.79-.78.79-2.05 0-2.83zM6.21 18H5v-1.21l8.66-8.66 1.21 1.21L6.21 18zM11 20l4-4h6v4H11z\"/>";
    private const string IconeSupprimer = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
    private const string IconeAnnuler = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    /// <summary>
    /// Sequence numbers stay fixed for each source position so Blazor can diff renders. The profil
    /// buttons each open a region at 39, 52, 65, 79 and 93, so their inner sequences from 0 to 12
    /// cannot clash with the ones here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "UserAttributes", UserAttributes());
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(titre =>
        {
            titre.OpenComponent<CustomDialogTitle>(3);
            titre.AddAttribute(4, "MudDialog", MudDialog);
            titre.AddAttribute(5, "OnClickCloseButton", EventCallback.Factory.Create(this, Close));
            titre.CloseComponent();
        }));
        builder.AddAttribute(6, "DialogContent", (RenderFragment)(contenu =>
        {
            contenu.OpenComponent<MudItem>(7);
            contenu.AddAttribute(8, "xs", 12);
            contenu.AddAttribute(9, "Class", "dialog-content-recherche d-flex flex-column");
            contenu.AddAttribute(10, "ChildContent", (RenderFragment)(zone =>
            {
                zone.OpenComponent<MudPaper>(11);
                zone.AddAttribute(12, "Class", "flex-grow-0");
                zone.AddAttribute(13, "Elevation", 25);
                zone.AddAttribute(14, "ChildContent", (RenderFragment)(papier =>
                {
                    papier.OpenComponent<MudField>(15);
                    papier.AddAttribute(16, "Label", PartageResources.ProfilRecherche);
                    papier.AddAttribute(17, "Variant", Variant.Outlined);
                    papier.AddAttribute(18, "InnerPadding", true);
                    papier.AddAttribute(19, "Class", "mb-5");
                    papier.AddAttribute(20, "ChildContent", (RenderFragment)(champ =>
                    {
                        champ.OpenComponent<MudItem>(21);
                        champ.AddAttribute(22, "xs", 12);
                        champ.AddAttribute(23, "Class", "d-md-flex pl-4");
                        champ.AddAttribute(24, "Style", "align-items: center;");
                        champ.AddAttribute(25, "ChildContent", (RenderFragment)(ligne =>
                        {
                            // Cascades this instance to SelectProfil and its descendants; IsFixed
                            // means the value is not tracked for changes, and the instance never
                            // changes for the life of the component.
                            ligne.OpenComponent<CascadingValue<RechercheAvanceeBase<TItem>>>(26);
                            ligne.AddAttribute(27, "Value", this);
                            ligne.AddAttribute(28, "IsFixed", true);
                            ligne.AddAttribute(29, "ChildContent", (RenderFragment)(cascade =>
                            {
                                cascade.OpenComponent<SelectProfil<TItem>>(30);
                                cascade.AddAttribute(31, "Options", Profils);
                                cascade.AddAttribute(32, "AriaLabel", "Profil");
                                // Keeps the selector instance for RenommerProfil.
                                cascade.AddComponentReferenceCapture(33, reference => selectProfil = (SelectProfil<TItem>)reference);
                                cascade.CloseComponent();
                            }));
                            ligne.CloseComponent();

                            ligne.OpenComponent<MudItem>(35);
                            ligne.AddAttribute(36, "Class", "d-md-flex");
                            ligne.AddAttribute(37, "Style", "align-items: center; text-align: center;");
                            ligne.AddAttribute(38, "ChildContent", (RenderFragment)(boutons =>
                            {
                                // New and reset pass null for disabled, so no Disabled attribute
                                // is set and those buttons stay enabled.
                                AjouterBoutonProfil(boutons, 39, "btn-profil-nouveau", PartageResources.NouveauProfil, IconeNouveau, null,
                                    EventCallback.Factory.Create<MouseEventArgs>(this, this.NouveauProfil));
                                AjouterBoutonProfil(boutons, 52, "btn-profil-reset", PartageResources.ReinitialiserProfil, IconeReinitialiser, null,
                                    EventCallback.Factory.Create<MouseEventArgs>(this, ReinitialiserProfil));
                                // Disabled states are computed at render time, so they follow
                                // edits only once the component re-renders, as event callbacks and
                                // the explicit StateHasChanged calls make it do.
                                AjouterBoutonProfil(boutons, 65, "btn-profil-sauvegarder", PartageResources.SauvegarderProfil, IconeSauvegarder, BoutonSauvegardeDisabled(),
                                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SauvegarderProfil()));
                                AjouterBoutonProfil(boutons, 79, "btn-profil-renommer", PartageResources.RenommerProfil, IconeRenommer, BoutonProfilDisabled(),
                                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => await RenommerProfil()));
                                AjouterBoutonProfil(boutons, 93, "btn-profil-supprimer", PartageResources.SupprimerProfil, IconeSupprimer, BoutonProfilDisabled(),
                                    EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SupprimerProfil()));
                            }));
                            ligne.CloseComponent();
                        }));
                        champ.CloseComponent();
                    }));
                    papier.CloseComponent();
                }));
                zone.CloseComponent();

                zone.OpenComponent<MudPaper>(107);
                zone.AddAttribute(108, "Class", "flex-grow-1");
                zone.AddAttribute(109, "Style", "height: 100px;");
                zone.AddAttribute(110, "Elevation", 25);
                zone.AddAttribute(111, "ChildContent", (RenderFragment)(papier =>
                {
                    papier.OpenComponent<MudField>(112);
                    papier.AddAttribute(113, "Label", PartageResources.CriteresRecherche);
                    papier.AddAttribute(114, "Variant", Variant.Outlined);
                    papier.AddAttribute(115, "InnerPadding", true);
                    papier.AddAttribute(116, "Class", "h-100 criteres-recherche-field");
                    papier.AddAttribute(117, "ChildContent", (RenderFragment)(champ =>
                    {
                        // While derived code reports loading, a Chargement component takes the
                        // place of the criteria.
                        if (chargementCriteresRecherche)
                        {
                            champ.OpenComponent<Chargement>(118);
                            champ.AddAttribute(119, "Height", "100%");
                            champ.CloseComponent();
                        }
                        else
                        {
                            champ.OpenComponent<MudItem>(120);
                            champ.AddAttribute(121, "xs", 12);
                            champ.AddAttribute(122, "Class", "pl-4 pr-4 pt-2 criteres-recherche");
                            champ.AddAttribute(123, "ChildContent", (RenderFragment)(criteres =>
                            {
                                criteres.AddContent(124, ChildContent);
                            }));
                            champ.CloseComponent();
                        }
                    }));
                    papier.CloseComponent();
                }));
                zone.CloseComponent();
            }));
            contenu.CloseComponent();
        }));
        builder.AddAttribute(125, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenElement(126, "center");
            actions.OpenComponent<MudItem>(127);
            actions.AddAttribute(128, "Class", "d-flex");
            actions.AddAttribute(129, "ChildContent", (RenderFragment)(boutons =>
            {
                boutons.OpenComponent<IconBouton>(130);
                boutons.AddAttribute(131, "Libelle", PartageResources.Rechercher);
                boutons.AddAttribute(132, "Variant", Variant.Filled);
                boutons.AddAttribute(133, "Type", IconBouton.TypeBouton.Succes);
                // Search closes the dialog with Recherche, while cancel and the title close button
                // go through Close and return only the refresh flag.
                boutons.AddAttribute(134, "OnClick", EventCallback.Factory.Create(this, Valider));
                boutons.CloseComponent();

                boutons.OpenComponent<IconBouton>(136);
                boutons.AddAttribute(137, "Libelle", PartageResources.Annuler);
                boutons.AddAttribute(138, "Icon", IconeAnnuler);
                boutons.AddAttribute(139, "Type", IconBouton.TypeBouton.Neutre);
                boutons.AddAttribute(140, "OnClick", EventCallback.Factory.Create(this, Close));
                boutons.CloseComponent();
            }));
            actions.CloseComponent();
            actions.CloseElement();
        }));
        builder.CloseComponent();

        // Inline CSS whose height is chosen at render time: the CSS variable below the md
        // breakpoint and 70vh otherwise, so a breakpoint change takes effect only on the next
        // render.
        builder.OpenElement(142, "style");
        builder.AddMarkupContent(143, "\r\n    .dialog-content-recherche {\r\n        height: ");
        builder.AddContent(144, Ui.IsSmallerThanMd() ? "var(" + DialogHelper.CssHeightDialogContent + ")" : "70vh");
        builder.AddMarkupContent(145, " !important;\r\n        max-height: ");
        builder.AddContent(146, Ui.IsSmallerThanMd() ? "var(" + DialogHelper.CssHeightDialogContent + ")" : "70vh");
        builder.AddMarkupContent(147, " !important;\r\n        width: 100%;\r\n        overflow-x: hidden;\r\n        overflow-y: hidden;\r\n    }\r\n\r\n    .dialog-content-recherche-mobile {\r\n        height: var(");
        builder.AddContent(148, DialogHelper.CssHeightDialogContent);
        builder.AddMarkupContent(149, ") !important;\r\n    }\r\n\r\n    .criteres-recherche {\r\n        overflow-y: auto;\r\n        overflow-x: hidden;\r\n    }\r\n\r\n    .criteres-recherche-field {\r\n        margin-top: 0 !important;\r\n    }\r\n\r\n        .criteres-recherche-field .mud-input-control-input-container {\r\n            height: 100%;\r\n        }\r\n\r\n            .criteres-recherche-field .mud-input-control-input-container .mud-input-outlined {\r\n                height: 100%;\r\n            }\r\n\r\n                .criteres-recherche-field .mud-input-control-input-container .mud-input-outlined .mud-input-root-outlined {\r\n                    height: 100%;\r\n                    overflow-y: auto;\r\n                    padding-top: 0px;\r\n                    padding-bottom: 0;\r\n                }\r\n");
        builder.CloseElement();
    }

    /// <summary>
    /// Ajoute un bouton d'action sur le profil, accompagné de son infobulle.
    /// </summary>
    private void AjouterBoutonProfil(RenderTreeBuilder builder, int sequence, string id, string libelle, string icone, bool? disabled, EventCallback<MouseEventArgs> onClick)
    {
        // The region gives each button its own sequence space, which is why every call can use the
        // same inner numbers from 0 to 12.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTooltip>(0);
        builder.AddAttribute(1, "Text", libelle);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(bouton =>
        {
            bouton.OpenComponent<MudIconButton>(3);
            bouton.AddAttribute(4, "id", id);
            bouton.AddAttribute(5, "aria-label", libelle);
            bouton.AddAttribute(6, "Class", "ml-md-2");
            bouton.AddAttribute(7, "Ripple", false);
            bouton.AddAttribute(8, "Variant", Variant.Outlined);
            bouton.AddAttribute(9, "Color", Color.Primary);
            bouton.AddAttribute(10, "Icon", icone);

            // A null disabled omits the attribute, so MudIconButton keeps its own default instead
            // of being set explicitly.
            if (disabled.HasValue)
            {
                bouton.AddAttribute(11, "Disabled", disabled.Value);
            }

            bouton.AddAttribute(12, "OnClick", onClick);
            bouton.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    #endregion Rendu
}
