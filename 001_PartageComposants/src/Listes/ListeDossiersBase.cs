/*
 * Shows a paged, sorted and filtered list of cases of type TItem, taken from the cascading page.
 * DefinirDossiersAffiches does the core work: it searches Page.Dossiers, filters by state label
 * and by the ListeDossiers filters, sorts, keeps the full result in DossiersFiltres and cuts the
 * current page into DossiersAffiches. Paging, sorting, search and refresh all call it, and most
 * then pick the first shown case. Page size and sort are kept in session storage under a prefix
 * built from the page's module and state, and Initialiser reads them back before slicing. Page and
 * ListeDossiers must be set first, since these methods dereference them.
 */
#region

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;
using Blazored.SessionStorage;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Partage.Composants.Helpers;
using Partage.Composants.Listes.Modeles;
using Partage.Composants.Modeles;
using Partage.Helpers;
using Partage.Helpers.Services;

#endregion

namespace Partage.Composants.Listes;

public partial class ListeDossiersBase<TItem> : ComponentBase where TItem : IDossier
{
    /// <summary>
    /// Cases per page. Initialiser replaces it with the stored value, or with 20 when that value is
    /// zero.
    /// </summary>
    private int nombreDossierPage = 20;

    private List<int> nombreElementParPagePropose = new() { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    private MudBlazor.MudListItem<object> selectedItem;
    /// <summary>
    /// Index of the selected case within DossiersAffiches, boxed as object. GetIndexValue stores -1
    /// when the case is not on the shown page.
    /// </summary>
    private object selectedValue = 0;
    private bool selection;

    /// <summary>
    /// Sort direction as the text "asc" or "desc", passed on to the sorter with tri.
    /// </summary>
    private string triSens = "desc";

    private int nombrePage = 0;
    /// <summary>
    /// One-based page number: page 3 with 20 per page skips 40 cases and shows cases 41 to 60.
    /// </summary>
    private int pageCourante = 1;
    private string tri;

    /// <summary>
    /// The whole searched, filtered and sorted result across all pages. Select-all during a search
    /// and the selection label count from it.
    /// </summary>
    public List<TItem> DossiersFiltres = new();

    private MudBlazor.MudListItem<object>[] items;
    /// <summary>
    /// State label set by FiltrerDossiers. When not empty, it replaces the page's textual state
    /// filters.
    /// </summary>
    private string libelleEtat;

    [Parameter] public List<ElementTri> ElementsTris { get; set; } = [];

    public List<TItem> DossiersAffiches { get; set; } = new();

    private bool chargement = false;

    [CascadingParameter] public PageBase<TItem> Page { get; set; }

    [Parameter] public RenderFragment<TItem> Ligne { get; set; }

    [Parameter] public bool Desactiver { get; set; }

    [Parameter] public EventCallback OnDataBound { get; set; }

    [Parameter] public EventCallback<TItem> MessageClick { get; set; }

    [Parameter] public EventCallback<List<TItem>> DossiersChanged { get; set; }

    [Parameter] public string Recherche { get; set; }

    [Parameter] public EventCallback<string> RechercheChanged { get; set; }
    [Parameter] public EventCallback OnActualiser { get; set; }
    [Parameter] public EventCallback OnSelectAll { get; set; }

    [Parameter] public ListeDossiers<TItem> ListeDossiers { get; set; }

    private MudBlazor.MudMenu menuAfficherNombreDossiers;

    private MudBlazor.MudMenu menuTrier;

    [Inject] protected IJSRuntime JsRuntime { get; set; }
    [Inject] private Responsive Responsive { get; set; }

    public bool RechercheParParametre { get; set; } = false;

    public bool Selection
    {
        get => selection;
        // Writing the property selects or clears every case and then notifies OnSelectAll.
        // Rechercher and Initialiser write the field instead, to reset the flag without touching
        // any case.
        set
        {
            selection = value;
            if (selection)
            {
                ToutSelectionner();
            }
            else
            {
                ToutDeselectionner();
            }

            OnSelectAll.InvokeAsync();
        }
    }

    /// <summary>
    ///     Change de page de la liste
    /// </summary>
    private async Task ChangementPage(int p)
    {
        pageCourante = p;

        // The slice must be rebuilt for the new page before the first case is picked and the list
        // re-rendered.
        DefinirDossiersAffiches();
        await SelectionnerPremierDossier();
        StateHasChanged();
        // Scrolls the element with id liste-dossier-scroll back to the top through a page script,
        // so the new page starts at its first row.
        await JsRuntime.InvokeVoidAsync("scrollTopListe", "liste-dossier-scroll");
        if (MessageClick.HasDelegate && DossiersAffiches.Any())
        {
            if (!Ui.EstMobileOuTablette())
            {
                await MessageClick.InvokeAsync(DossiersAffiches.First());
            }
        }
    }

    private Task DefinirTri(ElementTri elementTri)
    {
        return DefinirTri(elementTri.Nom, elementTri.EstCroissant ? "asc" : "desc");
    }

    private async Task DefinirTri(string tri, string sens, bool chargement = false)
    {
        this.tri = tri;
        triSens = sens;

        // During loading the sort was just read from storage, so it is not written back and the
        // first case is not re-selected.
        if (!chargement)
        {
            // Prefix module_state- keeps one page size and one sort per module and state within
            // the browser session.
            var debutCleCache = $"{Page.IdModule}_{Page.Etat}-";

            await SessionStorage.SetItemAsync(debutCleCache + "Liste-TriSelectionne", this.tri);
            await SessionStorage.SetItemAsync(debutCleCache + "Liste-TriSelectionneSens", triSens);
        }

        DefinirDossiersAffiches();

        if (chargement)
        {
            return;
        }

        await SelectionnerPremierDossier();
    }

    public int DefinirDossiersAffiches()
    {
        if (Page.Dossiers == null || !Page.Dossiers.Any())
        {
            DossiersAffiches = new List<TItem>();
            return 0;
        }

        // Step 1 of the pipeline: search text, then state labels, then the ListeDossiers filters,
        // then the sort, then the page cut.
        var dossiers = Page.Dossiers.Rechercher(Recherche);

        var etats = Page?.FiltreEtatsTextuels.Where(f => !string.IsNullOrEmpty(f)).ToList() ?? new List<string>();

        if (!string.IsNullOrEmpty(libelleEtat))
        {
            // The page's textual filters are cleared so that only the single label chosen through
            // FiltrerDossiers applies.
            Page.FiltreEtatsTextuels.Clear();
            etats = new List<string> { libelleEtat };
        }

        // With no non-empty label, no state filter applies and every searched case is kept.
        if (etats.Any(l => !string.IsNullOrEmpty(l)))
        {
            dossiers = dossiers.Where(d => etats.Contains(d.EtatLibelle)).ToList();
        }

        dossiers = ListeDossiers.AppliquerLesFiltres(dossiers);

        var dossiersTries = TrierDossiers(dossiers);

        DossiersFiltres = dossiersTries;

        DossiersAffiches = dossiersTries.Skip((pageCourante - 1) * nombreDossierPage).Take(nombreDossierPage).ToList();

        // An empty page during a search goes back to page 1, whose cases are shown at once.
        if (!DossiersAffiches.Any() && !string.IsNullOrEmpty(Recherche))
        {
            pageCourante = 1;
            DossiersAffiches = dossiersTries.Take(nombreDossierPage).ToList();
        }

        // The item array is resized to the shown page, one slot per row.
        items = new MudBlazor.MudListItem<object>[DossiersAffiches.Count];

        // Returns the filtered total, not the page length. Callers pass it to ObtenirNombrePage.
        return dossiersTries.Count;
    }

    public void Actualiser(bool actualisationForcee = false)
    {
        ToutDeselectionner();
        var nombreElement = DefinirDossiersAffiches();

        // Goes on only when selectedValue holds a non-negative int index. A -1 from GetIndexValue
        // stops here, after the list is rebuilt but before the page count is updated.
        if (selectedValue is not (int value and > -1))
        {
            return;
        }

        if (DossiersAffiches.Count < value)
        {
            return;
        }

        nombrePage = ObtenirNombrePage(nombreElement);

        if (!actualisationForcee)
        {
            return;
        }

        //on affiche pas les infos du mail en bdd si on est en tablette
        if (Ui.IsSmallerThanLg())
        {
            return;
        }

        // An index equal to the page length passes the check above and yields default instead of a
        // case.
        var dossier = value < DossiersAffiches.Count ? DossiersAffiches[value] : default;

        StateHasChanged();

        if (MessageClick.HasDelegate)
        {
            MessageClick.InvokeAsync(dossier);
        }
    }

    private async Task ActualiserListe()
    {
        if (OnActualiser.HasDelegate)
        {
            await OnActualiser.InvokeAsync(Page.Dossiers);
        }
    }

    public int ObtenirNombrePage(int nombreDossier)
    {
        // Rounds up: 45 cases at 20 per page gives ceil(2.25) = 3 pages, and 0 cases gives 0
        // pages.
        return (int)Math.Ceiling((double)nombreDossier / nombreDossierPage);
    }

    private void ToutDeselectionner()
    {
        // Clears the flag on every case of the page, not only the filtered or shown ones.
        Parallel.ForEach(Page.Dossiers, d => d.Selectionne = false);

        OnActualiser.InvokeAsync(Page.Dossiers);
    }

    private void ToutSelectionner()
    {
        // With no typed search and no search by parameter, every case of the page is marked.
        if (string.IsNullOrEmpty(Recherche) && !RechercheParParametre)
        {
            Console.WriteLine("On passe dans tout");
            Page.Dossiers.ForEach(d => d.Selectionne = true);
            OnActualiser.InvokeAsync(Page.Dossiers);
        }
        else
        {
            // During a search, all selections are cleared first. Then every filtered case is
            // marked across all pages, not only the shown one.
            ToutDeselectionner();

            DossiersFiltres.ForEach(d => d.Selectionne = true);
        }
    }

    private string GetClassListe()
    {
        // The tablet check runs before the mobile check, so a device that passes both gets the
        // tablet class.
        if (Ui.EstTablette)
        {
            return "fond-blanc-liste-dossier-page-tablette";
        }

        if (Ui.EstMobile())
        {
            return "fond-blanc-liste-dossier-page-mobile";
        }

        return "fond-blanc-liste-dossier-page";
    }

    public string ObtenirClassCss()
    {
        var classliste = Ui.EstMobileOuTablette() ? "liste-dossier-mobile" : "liste-dossier";
        return "d-flex flex-column position-liste " + classliste + " scrollbar-liste-dossier-page";
    }

    private List<TItem> TrierDossiers(List<TItem> dossiers)
    {
        // With no sort name or no cases, the list is returned in its filtered order unchanged.
        if (string.IsNullOrEmpty(tri) || !dossiers.Any())
        {
            return dossiers;
        }

        var objetTri = new ObjetTri<TItem>
        {
            LibelleTri = tri,
            LibelleSensTri = triSens,
            Dossiers = dossiers
        };
        return ListeDossiers.TrierDossiers(objetTri);
    }

    private async Task ChangementNombreElementParPage(int valeur)
    {
        nombreDossierPage = valeur;

        var debutCleCache = $"{Page.IdModule}_{Page.Etat}-";
        await SessionStorage.SetItemAsync(debutCleCache + "Liste-NombreElementParPageListe", valeur);

        // This slice uses the old page number. Example: 45 cases on page 5 at 10 per page,
        // switched to 20, gives 3 pages. The page is clamped to 3, and the call below slices
        // again.
        var nombreElement = DefinirDossiersAffiches();

        nombrePage = ObtenirNombrePage(nombreElement);
        // A page past the new last page goes to the last page, whose cases the re-sort below shows.
        pageCourante = Math.Min(pageCourante, Math.Max(nombrePage, 1));

        // Passing true re-slices with the current sort without writing it back or re-selecting the
        // first case.
        await DefinirTri(tri, triSens, true);

        StateHasChanged();
    }

    [Inject] private ISessionStorageService SessionStorage { get; set; }

    [Inject] private BrowserService BrowserService { get; set; }

    [Inject] private IBrowserViewportService resizeListener { get; set; }

    [Inject] private IConfiguration Configuration { get; set; }

    [Inject] private ResourcesHelper ResourcesHelper { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // On the first render the first case is picked and a second render is asked for. Later
            // renders run the page scripts for checkbox roles and the first list row.
            await SelectionnerPremierDossier();
            StateHasChanged();
        }
        else
        {
            await JsRuntime.InvokeVoidAsync("setCheckboxRole");
            if (!Ui.IsSmallerThanMd())
            {
                await JsRuntime.InvokeVoidAsync("selectFirstMudList", "liste-dossier");
            }

            await base.OnAfterRenderAsync(firstRender);
        }
    }

    public async Task Initialiser()
    {
        selection = false;

        // A null case list becomes empty, so the slicing and deselection code has a list to work
        // on.
        Page.Dossiers ??= new List<TItem>();

        await ListeDossiers.OnInitialiser();

        var debutCleCache = $"{Page.IdModule}_{Page.Etat}-";
        // Reads are chained in order: page size, sort name, then sort direction. All must be known
        // before the first slice is built.
        nombreDossierPage = await SessionStorage.GetItemAsync<int>(debutCleCache + "Liste-NombreElementParPageListe");

        tri = await SessionStorage.GetItemAsync<string>(debutCleCache + "Liste-TriSelectionne");

        triSens = await SessionStorage.GetItemAsync<string>(debutCleCache + "Liste-TriSelectionneSens");

        if (nombreDossierPage == 0)
        {
            nombreDossierPage = 20;
        }

        var nombreElement = DefinirDossiersAffiches();

        nombrePage = ObtenirNombrePage(nombreElement);

        // Applies the restored sort quietly, in loading mode. The first case is picked below only
        // on screens larger than medium.
        await DefinirTri(tri, triSens, true);

        if (!await Responsive.IsMdAndDown())
        {
            await SelectionnerPremierDossier();
        }

        await ActualiserListe();
    }

    private string GetLibelleDossiersSelectionnes()
    {
        try
        {
            // Counts selected cases among the filtered cases. Any exception in counting or
            // formatting gives an empty label.
            var nombreDossierSelectionnes = DossiersFiltres.Count(d => d.Selectionne);

            var nombreDossier = DossiersFiltres.Count;
            if (string.IsNullOrEmpty(Recherche))
            {
                nombreDossier = DossiersFiltres.Count;
            }
            else
            {
                // With a search, the total is the filtered list searched again with the same text.
                nombreDossier = DossiersFiltres.Rechercher(Recherche).Count;
            }

            return string.Format(PartageResources.DossiersSelectionnes, nombreDossierSelectionnes, nombreDossier);
        }
        catch (Exception)
        {
            return "";
        }
    }

    private int GetIndexValue(TItem dossier)
    {
        // Returns -1 when the case is not on the shown page.
        return DossiersAffiches.IndexOf(dossier);
    }

    public async Task SelectionnerPremierDossier()
    {
        selectedValue = 0;

        if (MessageClick.HasDelegate && !Ui.IsMdAndDown())
        {
            await MessageClick.InvokeAsync(DossiersAffiches.FirstOrDefault());
        }
    }

    public void SelectionnerDossier(TItem dossier)
    {
        selectedValue = GetIndexValue(dossier);
    }

    public async Task Rechercher(string recherche)
    {
        // Writes the field, not the property, so a search clears the select-all flag without
        // changing any case.
        selection = false;

        Recherche = recherche;

        Page.Dossiers ??= new List<TItem>();

        // The page number is kept. If that page is empty for the new search,
        // DefinirDossiersAffiches goes back to page 1.
        var nombreElement = DefinirDossiersAffiches();
        nombrePage = ObtenirNombrePage(nombreElement);
        await SelectionnerPremierDossier();
    }

    public void FiltrerDossiers(string libelleEtat)
    {
        this.libelleEtat = libelleEtat;
        Actualiser();
    }

    private async Task OnClickDossier(MouseEventArgs e, TItem dossier)
    {
        // The Ctrl and Shift handlers of ListeDossiers get the click first. When one handles it,
        // the case is neither selected nor sent to MessageClick.
        if (ListeDossiers.AfficherIdentifiantCtrl(e, dossier))
        {
            return;
        }

        if (ListeDossiers.SelectionDossierShift(e, dossier))
        {
            return;
        }

        ListeDossiers.Liste.SelectionnerDossier(dossier);

        if (MessageClick.HasDelegate)
        {
            await MessageClick.InvokeAsync(dossier);
        }
    }

    public List<TItem> ObtenirDossiersAffiches()
    {
        return DossiersAffiches;
    }

    private async Task OnKeyPress(KeyboardEventArgs e, TItem dossier)
    {
        // Only Enter opens the case. The page-size menu is closed first, without waiting.
        if (e.Key == "Enter")
        {
            if (MessageClick.HasDelegate)
            {
                menuAfficherNombreDossiers.CloseMenuAsync();
                await MessageClick.InvokeAsync(dossier);
            }
        }
    }

    private async Task OnKeyPressChangementNombreElementParPage(KeyboardEventArgs e, int valeur)
    {
        // Escape only closes the menu. Enter closes it and applies the chosen page size.
        if (e.Key == "Escape")
        {
            menuAfficherNombreDossiers.CloseMenuAsync();
        }
        else if (e.Key == "Enter")
        {
            menuAfficherNombreDossiers.CloseMenuAsync();

            await ChangementNombreElementParPage(valeur);
        }
    }

    private async Task OnKeyPressDefinirTri(KeyboardEventArgs e, ElementTri elementTri)
    {
        // Same handling for the sort menu: Escape closes it, and Enter closes it and applies the
        // chosen sort.
        if (e.Key == "Escape")
        {
            menuTrier.CloseMenuAsync();
        }
        else if (e.Key == "Enter")
        {
            menuTrier.CloseMenuAsync();

            await DefinirTri(elementTri);
        }
    }
}
