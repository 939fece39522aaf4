/*
 * A generic Blazor button runs an action over the selected items of a bound list of TItem. A click
 * or Enter key first raises OnClick. When VerifierPresenceDossiers is set, it then warns through
 * the snackbar and stops if nothing is selected. Otherwise it awaits the overridable Executer and
 * raises OnActionTermine only when that returns true. Derived buttons share Dossiers with the
 * parent and use the protected helpers to remove items, clear the selection or push a fresh list
 * copy back through DossiersChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Helpers;

namespace Partage.Composants;

public partial class BoutonAction<TItem> : ComponentBase where TItem : IDossier
{
    [Inject]
    private IDialogService DialogService { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    [Parameter]
    public int Xs { get; set; }

    [Parameter]
    public int Lg { get; set; }

    [Parameter]
    public ModeAffichage Affichage { get; set; }

    [Parameter]
    public bool AffichageMessages { get; set; } = false;

    [Parameter]
    public object BadgeDataMessage { get; set; } = null;

    [Parameter]
    public Color Color { get; set; } = Color.Default;

    [Parameter]
    public bool Desactiver { get; set; } = false;

    [Parameter]
    public List<TItem> Dossiers { get; set; } = [];

    [Parameter]
    public EventCallback<List<TItem>> DossiersChanged { get; set; }

    [Parameter]
    public string? BoutonId { get; set; }

    [Parameter]
    public bool IsIcon { get; set; } = false;

    [Inject]
    protected ISnackbar Snackbar { get; set; }

    /// <summary>
    /// When false, EstDesactive returns false whatever Desactiver says, and Click skips the
    /// selection check.
    /// </summary>
    protected bool VerifierPresenceDossiers = true;

    /// <summary>
    /// Rebuilt on every read: nulls and unselected items are dropped and Distinct uses TItem
    /// equality, so a new list comes back and editing it leaves Dossiers unchanged.
    /// </summary>
    public List<TItem> DossiersSelectionnes => Dossiers == null
        ? new List<TItem>()
        : new List<TItem>(Dossiers.Where(d => d != null && d.Selectionne).Distinct());

    [Parameter]
    public string Icone { get; set; } = String.Empty;

    [Parameter]
    public string Libelle { get; set; } = "Action";

    [Parameter]
    public IconBouton.TypeBouton Type { get; set; } = IconBouton.TypeBouton.Neutre;

    [Parameter]
    public Variant Variant { get; set; } = Variant.Outlined;

    [Parameter]
    public int Etat { get; set; } = 0;

    [Parameter]
    public EventCallback OnActionTermine { get; set; }

    [Parameter]
    public EventCallback OnActualiserDossier { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public EventCallback<TItem> OnSupprimerDossier { get; set; }

    [Parameter]
    public string Tooltip { get; set; } = null;

    public async Task<bool> DemanderValidation(string titre, string question)
    {
        // The property never yields null, so only the empty check matters; an empty selection
        // warns without opening the dialog.
        if (DossiersSelectionnes == null || !DossiersSelectionnes.Any())
        {
            Snackbar.Add(PartageResources.AucunDossierSelectionne, Severity.Warning);
            return false;
        }

        var parameters = new DialogParameters { { "ContentText", question } };
        // Awaiting Result waits until the dialog closes; a cancelled dialog returns false.
        var dialog = await DialogService.Show<ConfirmationDialog>(titre, parameters).Result;
        return !dialog.Canceled;
    }

    public virtual bool EstDesactive()
    {
        if (!VerifierPresenceDossiers)
            return false;

        return Desactiver || Dossiers == null || !DossiersSelectionnes.Any();
    }

    public virtual Task<bool> Executer()
    {
        return Task.FromResult(true);
    }

    protected async Task ActualiserDossiers()
    {
        if (Dossiers != null && Dossiers.Any())
            await DossiersChanged.InvokeAsync(new List<TItem>(Dossiers));

        if (OnActualiserDossier.HasDelegate)
            await OnActualiserDossier.InvokeAsync();
    }

    protected async Task SupprimerDossier(TItem dossier)
    {
        if (Dossiers != null && Dossiers.Count > 0)
            Dossiers.Remove(dossier);

        if (OnSupprimerDossier.HasDelegate)
            await OnSupprimerDossier.InvokeAsync(dossier);
    }

    protected Task SupprimerDossier(int idDossier)
    {
        // Only the first item with that identifier is taken; an unknown id returns without raising
        // OnSupprimerDossier.
        var dossier = Dossiers.FirstOrDefault(d => d.Identifiant == idDossier);
        if (dossier == null)
            return Task.CompletedTask;

        return SupprimerDossier(dossier);
    }

    protected void SupprimerDossiers()
    {
        if (Dossiers != null && Dossiers.Any())
            Dossiers.Clear();
    }

    protected Task ViderDossiersSelectionnes()
    {
        // Items stay in Dossiers; only their selection flags are reset.
        Dossiers?.Where(d => d != null).ToList().ForEach(d => d.Selectionne = false);
        return Task.CompletedTask;
    }

    private async Task Click()
    {
        // OnClick fires before the selection check, so it runs even when the action is then
        // refused.
        if (OnClick.HasDelegate)
            await OnClick.InvokeAsync();

        if (VerifierPresenceDossiers)
        {
            if (DossiersSelectionnes == null || !DossiersSelectionnes.Any())
            {
                Snackbar.Add(PartageResources.AucunDossierSelectionne, Severity.Warning);
                return;
            }
        }

        // A false result ends the click without raising OnActionTermine.
        var executee = await Executer();
        if (!executee)
            return;

        if (OnActionTermine.HasDelegate)
            await OnActionTermine.InvokeAsync();
    }

    private async Task OnKeyDown(KeyboardEventArgs e)
    {
        // Only Enter follows the same path as a mouse click.
        if (e.Key == "Enter")
        {
            await Click();
        }
    }
}
