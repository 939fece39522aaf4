/*
 * Base Blazor component for viewing one dossier of type TItem, usually inside a visualisation
 * dialog supplied as a cascading parameter. On initialisation it registers itself with that
 * dialog. The dialog or a subclass then calls ChargerDossier, which swaps the current dossier and
 * runs the subclass's OnChargerDossier while Chargement is true. Moving to the next or previous
 * dossier and deleting one are handed to the dialog, and full-screen display is handed to the
 * cascaded page.
 */
using Authentification;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Dialog;
using Partage.Helpers;

namespace Partage.Composants;

public abstract partial class Visualisation<TItem> : ComponentBase where TItem : Modeles.IDossier
{
    [Inject] private Helpers.ResourcesHelper ResourcesHelper { get; set; }

    [Parameter]
    public bool AfficherBoutons { get; set; } = true;

    public RenderFragment Composant { get; set; }

    [CascadingParameter] public DialogVisualisation<TItem> DialogVisualisation { get; set; }

    [CascadingParameter] public MudDialogInstance MudDialog { get; set; }

    [CascadingParameter] protected PageBase<TItem> Page { get; set; }

    public bool Chargement { get; set; } = true;

    [Parameter] public List<TItem> Dossiers { get; set; } = new();

    [Parameter] public RenderFragment ComposantMenuActions { get; set; }

    [Parameter] public RenderFragment ComposantMenuDroite { get; set; }

    [Parameter] public RenderFragment ComposantBoutonsPrincipaux { get; set; }

    [Parameter] public EventCallback<List<TItem>> DossiersChanged { get; set; }

    [Parameter] public int Etat { get; set; }

    [Parameter] public EventCallback<TItem> OnAfficherPleinEcran { get; set; }

    [Parameter] public EventCallback Close { get; set; }

    [Parameter] public EventCallback OnStateHasChanged { get; set; }

    public bool ActiveOverlay { get; set; }

    public string Erreur { get; set; }

    public int IdentifiantDossier { get; set; }

    public TItem DossierCourant { get; set; }

    protected MudMenu menuDocEtActionsMobile;

    protected virtual async Task Suivant()
    {
        await DialogVisualisation.Suivant();
    }

    protected virtual async Task Precedent()
    {
        await DialogVisualisation.Precedent();
    }

    protected Task AfficherPleinEcran()
    {
        // When no dossier matches IdentifiantDossier, FirstOrDefault returns default, and that
        // value still goes to Page.AfficherMessage.
        TItem dossier = Dossiers.FirstOrDefault(d => d.Identifiant == IdentifiantDossier);

        return Page.AfficherMessage(dossier);
    }


    /// <summary>
    /// Se fait connaître du dialog qui l'affiche, qui attend cette page pour charger le dossier
    /// </summary>
    protected override void OnInitialized()
    {
        // Without a hosting dialog the component is used standalone and registers nowhere.
        if (DialogVisualisation != null)
        {
            DialogVisualisation.PageVisualisation = this;
        }

        base.OnInitialized();
    }

    /// <summary>
    /// Subclasses do the actual loading here, using DossierCourant, which ChargerDossier sets
    /// beforehand.
    /// </summary>
    protected abstract Task OnChargerDossier();

    protected virtual async Task ActualiserPageDossiers()
    {
        await Task.CompletedTask;
    }

    public virtual bool ChargementEnCours()
    {
        return false;
    }

    public virtual void Reset()
    {

    }

    public async Task ChargerDossier(TItem dossier)
    {
        // The Selectionne flag only matters inside the dialog; the previous dossier is cleared
        // first so one dossier stays flagged.
        if (DialogVisualisation != null && DossierCourant != null)
        {
            DossierCourant.Selectionne = false;
        }

        DossierCourant = dossier;

        if (DialogVisualisation != null && DossierCourant != null)
        {
            DossierCourant.Selectionne = true;
        }

        // If OnChargerDossier throws, the next two lines are skipped and Chargement stays true.
        Chargement = true;
        await OnChargerDossier();
        Chargement = false;

        // ChargerDossier is public and can be called from outside this component's own events, so
        // the re-render is requested explicitly.
        StateHasChanged();
    }

    protected async Task OnSupprimerDossier(TItem dossier)
    {
        // Outside a dialog, deletion does nothing here.
        if (DialogVisualisation != null)
        {
            DialogVisualisation.OnSupprimerDossier(dossier);
        }

        await Task.CompletedTask;
    }

    protected void FermerMenuDocEtActionsMobile()
    {
        // The menu is closed only on mobile or tablet layouts, and only once its reference has
        // been captured.
        if (Ui.EstMobileOuTablette())
        {
            if (menuDocEtActionsMobile != null)
            {
                menuDocEtActionsMobile.CloseMenuAsync();
            }
        }
    }
}
