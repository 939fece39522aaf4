// Stand-in for the Syncfusion.Blazor package (not served here): the grid's state and the members the
// Partage libraries call (search, sort, paging, selection, column show/hide and persistence).
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids;

public partial class SfGrid<TValue> : IGrilleParente, IDisposable
{
    [Inject] private ILocalStorageService LocalStorage { get; set; } = default!;

    [Parameter] public IEnumerable<TValue> DataSource { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string ID { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string Width { get; set; }
    /// <summary>Row height in pixels; zero or less lets rows size themselves.</summary>
    [Parameter] public double RowHeight { get; set; }
    [Parameter] public bool AllowPaging { get; set; }
    [Parameter] public bool AllowSorting { get; set; }
    [Parameter] public bool AllowSelection { get; set; } = true;
    [Parameter] public bool AllowTextWrap { get; set; }
    [Parameter] public bool EnableHover { get; set; } = true;
    [Parameter] public bool EnableStickyHeader { get; set; }
    /// <summary>Saves column width/visibility under "grid" + ID in local storage.</summary>
    [Parameter] public bool EnablePersistence { get; set; }
    // Accepted without behaviour here.
    [Parameter] public bool AllowFiltering { get; set; }
    [Parameter] public bool AllowResizing { get; set; }
    [Parameter] public bool AllowMultiSorting { get; set; }
    [Parameter] public bool AllowReordering { get; set; }
    [Parameter] public bool ShowColumnChooser { get; set; }
    [Parameter] public bool EnableAdaptiveUI { get; set; }
    [Parameter] public RowDirection RowRenderingMode { get; set; }

    /// <summary>The columns the grid renders, in order; column components add themselves here.</summary>
    public List<GridColumn> Columns { get; } = new();

    public List<TValue> SelectedRecords { get; } = new();

    /// <summary>Accepted without behaviour here.</summary>
    public List<string> Toolbar { get; set; }

    public GridSearchSettings SearchSettings { get; private set; } = new();

    /// <summary>Number of rows left after the search.</summary>
    public int TotalItemCount => Filtrer().Count;

    private GridPageSettings pageSettings = new();
    private GridSelectionSettings selectionSettings = new();
    private GridTemplates modeles;
    private GridEvents<TValue> evenements;

    private int pageCourante = 1;
    private GridColumn colonneTri;
    private bool triDescendant;
    private bool detruite;
    /// <summary>The DataSource the last action events were raised for.</summary>
    private IEnumerable<TValue> sourceAffichee;

    private static readonly ConcurrentDictionary<(Type, string), PropertyInfo> proprietes = new();
    private static readonly IComparer<object> comparateur = Comparer<object>.Create(ComparerValeurs);

    private int TaillePage => Math.Max(1, pageSettings.PageSize);
    private bool PersistanceActive => EnablePersistence && !string.IsNullOrEmpty(ID);
    private string CleStockage => "grid" + ID;

    // ---- Actions -------------------------------------------------------------------------

    /// <summary>Keeps the rows where a column's field contains the text; empty text shows all.</summary>
    public Task SearchAsync(string texte) => ExecuterActionAsync(() =>
    {
        SearchSettings.Key = texte ?? "";
        pageCourante = 1;
    });

    /// <summary>Clears the column filters, which this grid does not keep; the search stays, as in the real grid.</summary>
    public Task ClearFilteringAsync() => ExecuterActionAsync(() => { });

    public Task ClearSortingAsync() => ExecuterActionAsync(() => colonneTri = null);

    /// <summary>Re-renders, dropping selected rows that left the data source.</summary>
    public Task Refresh() => ExecuterActionAsync(() =>
    {
        var source = new HashSet<TValue>(DataSource ?? Enumerable.Empty<TValue>());
        SelectedRecords.RemoveAll(ligne => !source.Contains(ligne));
    });

    /// <summary>The rows after search and sort, as a List&lt;TValue&gt;.</summary>
    public Task<object> GetFilteredRecordsAsync() => Task.FromResult<object>(Trier(Filtrer()));

    public Task ClearSelectionAsync() => DeselectionnerAsync(SelectedRecords.ToList());

    public Task ClearRowSelectionAsync() => DeselectionnerAsync(SelectedRecords.ToList());

    /// <summary>Shows the columns whose HeaderText (or Field, when key is "Field") equals name.</summary>
    public Task ShowColumnAsync(string name, string key = "HeaderText") => ChangerVisibiliteAsync(name, key, true);

    public Task HideColumnAsync(string name, string key = "HeaderText") => ChangerVisibiliteAsync(name, key, false);

    /// <summary>
    /// Does nothing in this stub, unlike Syncfusion's grid, where this call resizes the columns to
    /// fit their content.
    /// </summary>
    public Task AutoFitColumnsAsync() => Task.CompletedTask;

    private async Task ExecuterActionAsync(Action changement)
    {
        sourceAffichee = DataSource;
        if (evenements != null)
        {
            await evenements.OnActionBegin.InvokeAsync(new ActionEventArgs<TValue>());
        }
        changement();
        await InvokeAsync(StateHasChanged);
        if (evenements != null)
        {
            await evenements.OnActionComplete.InvokeAsync(new ActionEventArgs<TValue>());
        }
    }

    private bool EstTriable(GridColumn colonne) =>
        AllowSorting && colonne.AllowSorting && colonne.Type != ColumnType.CheckBox && !string.IsNullOrEmpty(colonne.Field);

    private Task TrierParAsync(GridColumn colonne)
    {
        if (!EstTriable(colonne))
        {
            return Task.CompletedTask;
        }
        return ExecuterActionAsync(() =>
        {
            triDescendant = colonne == colonneTri && !triDescendant;
            colonneTri = colonne;
        });
    }

    private Task AllerPageAsync(int page)
    {
        if (page == pageCourante || page < 1 || page > NombrePages(TotalItemCount))
        {
            return Task.CompletedTask;
        }
        return ExecuterActionAsync(() => pageCourante = page);
    }

    private int NombrePages(int nombreLignes) => Math.Max(1, (nombreLignes + TaillePage - 1) / TaillePage);

    // ---- Selection -----------------------------------------------------------------------

    private Task CliquerLigneAsync(TValue ligne)
    {
        if (!AllowSelection || selectionSettings.CheckboxOnly)
        {
            return Task.CompletedTask;
        }
        bool selectionnee = SelectedRecords.Contains(ligne);
        if (selectionSettings.Type == SelectionType.Multiple || (selectionnee && selectionSettings.EnableToggle))
        {
            return BasculerLigneAsync(ligne);
        }
        return selectionnee ? Task.CompletedTask : SelectionnerAsync(new[] { ligne });
    }

    private Task BasculerLigneAsync(TValue ligne) =>
        SelectedRecords.Contains(ligne) ? DeselectionnerAsync(new[] { ligne }) : SelectionnerAsync(new[] { ligne });

    /// <summary>Header checkbox: selects every row of the searched view, or deselects them all.</summary>
    private Task BasculerToutAsync(List<TValue> lignes)
    {
        var selection = new HashSet<TValue>(SelectedRecords);
        var manquantes = lignes.Where(l => !selection.Contains(l)).ToList();
        return manquantes.Count == 0 ? DeselectionnerAsync(lignes) : SelectionnerAsync(manquantes);
    }

    private async Task SelectionnerAsync(IReadOnlyList<TValue> lignes)
    {
        if (selectionSettings.Type == SelectionType.Single)
        {
            SelectedRecords.Clear();
        }
        SelectedRecords.AddRange(lignes.Where(l => !SelectedRecords.Contains(l)).ToList());
        await InvokeAsync(StateHasChanged);
        if (evenements != null && lignes.Count > 0)
        {
            await evenements.RowSelected.InvokeAsync(new RowSelectEventArgs<TValue> { Data = lignes[^1] });
        }
    }

    private async Task DeselectionnerAsync(IReadOnlyList<TValue> lignes)
    {
        var retirees = lignes.Where(SelectedRecords.Remove).ToList();
        if (retirees.Count == 0)
        {
            return;
        }
        await InvokeAsync(StateHasChanged);
        if (evenements != null)
        {
            await evenements.RowDeselected.InvokeAsync(new RowDeselectEventArgs<TValue> { Data = retirees[^1] });
        }
    }

    // ---- Columns and persistence ---------------------------------------------------------

    private void FigerDeclarations() => Columns.ForEach(c => c.FigerDeclaration());

    private async Task ChangerVisibiliteAsync(string nom, string cle, bool visible)
    {
        FigerDeclarations();
        foreach (var colonne in Columns.Where(c => (cle == "Field" ? c.Field : c.HeaderText) == nom))
        {
            colonne.Visible = visible;
        }
        await InvokeAsync(StateHasChanged);
        await SauvegarderAsync();
    }

    /// <summary>JSON {"columns":[{"field","width","visible"}]} of the current columns.</summary>
    public Task<string> GetPersistDataAsync()
    {
        // This stub saves only each column's field, width and visibility, unlike Syncfusion's
        // persisted grid state, which also keeps settings such as paging, sorting, filtering and
        // search.
        FigerDeclarations();
        var colonnes = new JsonArray();
        foreach (var colonne in Columns)
        {
            colonnes.Add(new JsonObject { ["field"] = colonne.Field, ["width"] = colonne.Width, ["visible"] = colonne.Visible });
        }
        return Task.FromResult(new JsonObject { ["columns"] = colonnes }.ToJsonString());
    }

    /// <summary>Applies width and visibility by field from such a JSON, then saves it.</summary>
    public async Task SetPersistDataAsync(string etat)
    {
        AppliquerEtat(etat);
        await InvokeAsync(StateHasChanged);
        await SauvegarderAsync();
    }

    /// <summary>Restores the declared width and visibility and forgets the saved state.</summary>
    public async Task ResetPersistDataAsync()
    {
        Columns.ForEach(c => c.RestaurerDeclaration());
        await InvokeAsync(StateHasChanged);
        if (PersistanceActive)
        {
            await LocalStorage.RemoveItemAsync(CleStockage);
        }
    }

    private void AppliquerEtat(string etat)
    {
        FigerDeclarations();
        if (string.IsNullOrWhiteSpace(etat) || JsonNode.Parse(etat) is not JsonObject racine || racine["columns"] is not JsonArray colonnes)
        {
            return;
        }
        foreach (var noeud in colonnes.OfType<JsonObject>())
        {
            var champ = Texte(noeud["field"]);
            foreach (var colonne in Columns.Where(c => !string.IsNullOrEmpty(champ) && c.Field == champ))
            {
                if (noeud.TryGetPropertyValue("width", out var largeur))
                {
                    colonne.Width = Texte(largeur);
                }
                if (noeud["visible"] is JsonValue visible && visible.TryGetValue(out bool estVisible))
                {
                    colonne.Visible = estVisible;
                }
            }
        }
    }

    private static string Texte(JsonNode noeud) =>
        noeud is JsonValue valeur && valeur.TryGetValue(out string texte) ? texte : noeud?.ToJsonString();

    private async Task SauvegarderAsync()
    {
        if (PersistanceActive)
        {
            await LocalStorage.SetItemAsync(CleStockage, await GetPersistDataAsync());
        }
    }

    // ---- Lifecycle -----------------------------------------------------------------------

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
        {
            // As in the real grid, the rows of a new DataSource are followed by the action events.
            if (!ReferenceEquals(DataSource, sourceAffichee) && evenements != null)
            {
                sourceAffichee = DataSource;
                await evenements.OnActionBegin.InvokeAsync(new ActionEventArgs<TValue>());
                await evenements.OnActionComplete.InvokeAsync(new ActionEventArgs<TValue>());
            }
            return;
        }
        sourceAffichee = DataSource;
        if (PersistanceActive)
        {
            try
            {
                AppliquerEtat(await LocalStorage.GetItemAsync<string>(CleStockage));
            }
            catch (JsonException)
            {
                // An unreadable saved state is ignored; the declared columns stay.
            }
            StateHasChanged();
        }
        if (evenements != null)
        {
            await evenements.Created.InvokeAsync(null);
        }
        // The first data display counts as an action, like the later refreshes.
        await ExecuterActionAsync(() => { });
    }

    void IGrilleParente.AjouterColonne(GridColumn colonne)
    {
        if (!Columns.Contains(colonne))
        {
            Columns.Add(colonne);
            StateHasChanged();
        }
    }

    void IGrilleParente.RetirerColonne(GridColumn colonne)
    {
        if (Columns.Remove(colonne) && !detruite)
        {
            StateHasChanged();
        }
    }

    void IGrilleParente.EnregistrerReglage(object reglage)
    {
        switch (reglage)
        {
            case GridPageSettings page:
                pageSettings = page;
                break;
            case GridSearchSettings recherche:
                if (recherche != SearchSettings)
                {
                    recherche.Key = SearchSettings.Key;
                    SearchSettings = recherche;
                }
                break;
            case GridSelectionSettings selection:
                selectionSettings = selection;
                break;
            case GridTemplates modelesGrille:
                modeles = modelesGrille;
                break;
            case GridEvents<TValue> evenementsGrille:
                evenements = evenementsGrille;
                break;
            case GridFilterSettings:
                break;
            default:
                throw new InvalidOperationException($"{reglage.GetType().Name} does not match SfGrid<{typeof(TValue).Name}>.");
        }
    }

    public void Dispose() => detruite = true;

    // ---- Rows: search, sort, values ------------------------------------------------------

    private List<TValue> Filtrer()
    {
        var source = DataSource ?? Enumerable.Empty<TValue>();
        if (string.IsNullOrEmpty(SearchSettings.Key))
        {
            return source.ToList();
        }
        var texte = Normaliser(SearchSettings.Key);
        var champs = Columns
            .Where(c => c.Type != ColumnType.CheckBox && !string.IsNullOrEmpty(c.Field))
            .Select(c => c.Field)
            .Distinct()
            .ToList();
        return source
            .Where(ligne => champs.Any(champ => Normaliser(ValeurChamp(ligne, champ)?.ToString()).Contains(texte, StringComparison.Ordinal)))
            .ToList();
    }

    private List<TValue> Trier(List<TValue> lignes)
    {
        if (colonneTri == null || !Columns.Contains(colonneTri))
        {
            return lignes;
        }
        var champ = colonneTri.Field;
        return (triDescendant
                ? lignes.OrderByDescending(l => ValeurChamp(l, champ), comparateur)
                : lignes.OrderBy(l => ValeurChamp(l, champ), comparateur))
            .ToList();
    }

    private static int ComparerValeurs(object a, object b)
    {
        if (a == null || b == null)
        {
            return a == null ? (b == null ? 0 : -1) : 1;
        }
        if (a.GetType() == b.GetType() && a is IComparable comparable)
        {
            return comparable.CompareTo(b);
        }
        return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>Value of a (possibly dotted) property path on the row, or null.</summary>
    private static object ValeurChamp(object objet, string champ)
    {
        if (string.IsNullOrEmpty(champ))
        {
            return null;
        }
        foreach (var nom in champ.Split('.'))
        {
            if (objet == null)
            {
                return null;
            }
            var propriete = proprietes.GetOrAdd((objet.GetType(), nom), cle => cle.Item1.GetProperty(cle.Item2));
            if (propriete == null)
            {
                return null;
            }
            objet = propriete.GetValue(objet);
        }
        return objet;
    }

    private string Normaliser(string texte)
    {
        texte ??= "";
        if (SearchSettings.IgnoreAccent)
        {
            texte = SansAccents(texte);
        }
        return SearchSettings.IgnoreCase ? texte.ToLowerInvariant() : texte;
    }

    private const string AvecAccents = "àáâãäåçèéêëìíîïñòóôõöùúûüýÿÀÁÂÃÄÅÇÈÉÊËÌÍÎÏÑÒÓÔÕÖÙÚÛÜÝ";
    private const string SansAccentsTable = "aaaaaaceeeeiiiinooooouuuuyyAAAAAACEEEEIIIINOOOOOUUUUY";

    private static string SansAccents(string texte)
    {
        // Decomposes and drops the combining marks; the table also covers runtimes running in
        // invariant globalization mode, where Normalize leaves the text unchanged.
        var constructeur = new StringBuilder(texte.Length);
        foreach (char c in texte.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
            {
                continue;
            }
            int index = AvecAccents.IndexOf(c);
            constructeur.Append(index >= 0 ? SansAccentsTable[index] : c);
        }
        return constructeur.ToString();
    }

    // ---- Markup helpers ------------------------------------------------------------------

    private string StyleGrille() =>
        (string.IsNullOrEmpty(Width) ? "" : $"width:{Width};") + (string.IsNullOrEmpty(Height) ? "" : $"height:{Height};");

    /// <summary>The column's custom attributes, with the cell class merged and its alignment/width.</summary>
    private Dictionary<string, object> AttributsCellule(GridColumn colonne, string classe, bool entete)
    {
        var attributs = colonne.CustomAttributes == null
            ? new Dictionary<string, object>()
            : new Dictionary<string, object>(colonne.CustomAttributes);
        attributs["class"] = attributs.TryGetValue("class", out var autre) ? $"{classe} {autre}" : classe;
        var style = colonne.TextAlign == TextAlign.Center ? "text-align:center;" : "text-align:left;";
        if (entete)
        {
            style += string.IsNullOrEmpty(colonne.Width) ? "" : $"width:{Taille(colonne.Width)};";
            style += string.IsNullOrEmpty(colonne.MinWidth) ? "" : $"min-width:{Taille(colonne.MinWidth)};";
        }
        attributs["style"] = style;
        return attributs;
    }

    private static string Taille(string valeur) =>
        double.TryParse(valeur, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? valeur + "px" : valeur;
}
