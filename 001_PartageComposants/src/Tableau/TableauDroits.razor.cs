/*
 * A Blazor grid of features: one row per feature, with one column per right added at runtime from
 * the first feature's rights. After every render the grid checks whether the first feature's
 * identifier has changed, and if so adds the missing columns, autofits them and refreshes.
 * Viewport changes switch the row direction to vertical when the window is smaller than md.
 * Clicking a column header flips one right in every row, and selecting a row flips all of that
 * row's rights. A JavaScript accessibility helper runs after the first render and after each grid
 * action.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers.Modeles;
using Syncfusion.Blazor.Grids;
using RowDirection = Syncfusion.Blazor.Grids.RowDirection;

namespace Partage.Composants.Tableau;

public partial class TableauDroits : IBrowserViewportObserver, IAsyncDisposable
{
    #region Paramètres

    /// <summary>
    /// Fonctionnalités affichées, une ligne chacune, avec une colonne par droit
    /// </summary>
    [Parameter]
    public List<Fonctionnalite> Fonctionnalites { get; set; } = new();

    /// <summary>
    /// It is dereferenced without a null check once the feature list is non-empty, so it must be
    /// assigned before any render that has data.
    /// </summary>
    public SfGrid<Fonctionnalite> DefaultGrid { get; set; }

    [Inject]
    private IBrowserViewportService BrowserViewportService { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    /// <inheritdoc />
    public Guid Id { get; } = Guid.NewGuid();

    /// <summary>
    /// The same identifier is sent to the JavaScript helper on first render and after every grid
    /// action.
    /// </summary>
    private readonly string idTableau = "droits-grid";

    private string ValeurRecherche { get; set; }

    /// <summary>
    /// Vrai jusqu'à la fin de la première action du tableau
    /// </summary>
    private bool Chargement { get; set; } = true;

    private bool isSmallerThanMd;

    private RowDirection rowDirection;

    /// <summary>
    /// Identifiant de la première fonctionnalité dont les colonnes de droits sont affichées
    /// </summary>
    private int? idModule;

    #endregion

    #region Règles de lecture

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Subscribing here rather than at initialization pairs with the unsubscribe in
            // DisposeAsync.
            await BrowserViewportService.SubscribeAsync(this);
            await JsRuntime.InvokeVoidAsync("setAccessibilityTableau", idTableau, "Utilisateurs");
        }

        // This runs after every render, including those it triggers by refreshing the grid, and
        // relies on the identifier check inside it to stop repeated rebuilds.
        await AjouterColonnesDynamiques();

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        // Reading the window size up front lets the first render use the right direction before
        // any change notification arrives.
        isSmallerThanMd = Partage.Helpers.Ui.IsSmallerThanMd(await BrowserViewportService.GetCurrentBrowserWindowSizeAsync());
        rowDirection = isSmallerThanMd ? RowDirection.Vertical : RowDirection.Horizontal;
        await base.OnInitializedAsync();
    }

    #endregion

    private Task SearchKeyUp(string text) => Composants.Helpers.Tableau.SearchKeyUp(text, DefaultGrid);

    #region Récupération de la taille de l’écran

    /// <inheritdoc />
    public async ValueTask DisposeAsync() => await BrowserViewportService.UnsubscribeAsync(this);

    Task IBrowserViewportObserver.NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
    {
        isSmallerThanMd = Partage.Helpers.Ui.IsSmallerThanMd(browserViewportEventArgs.BrowserWindowSize);
        rowDirection = isSmallerThanMd ? RowDirection.Vertical : RowDirection.Horizontal;
        // The notification may arrive outside the renderer's context, so the re-render is
        // marshalled through InvokeAsync.
        return InvokeAsync(StateHasChanged);
    }

    #endregion

    #region GESTION DE L’ACCESSIBILITÉ

    private async Task OnActionComplete()
    {
        // It is never set back to true, so only the first action ends the loading state.
        Chargement = false;
        await JsRuntime.InvokeVoidAsync("setAccessibilityTableau", idTableau, "Utilisateurs");
    }

    #endregion

    #region GESTION DU REMPLISSAGE DYNAMIQUE DU TABLEAU

    private async Task AjouterColonnesDynamiques()
    {
        // An empty list leaves idModule untouched, so the columns are built once data arrives.
        if (Fonctionnalites.Count <= 0)
        {
            return;
        }

        var fonctionnalite = Fonctionnalites.FirstOrDefault();

        var idModuleCourant = fonctionnalite.Identifiant;
        // If the first feature's identifier is 5 on two renders in a row, the second render
        // returns here. If it then becomes 7, columns are added again, but only for labels not yet
        // present, and old columns are never removed.
        if (idModuleCourant == idModule)
        {
            return;
        }

        idModule = idModuleCourant;

        foreach (var item in fonctionnalite.Droits)
        {
            // Vérifier si la colonne existe déjà dans le tableau
            if (!DefaultGrid.Columns.Any(c => c.Field == item.Libelle))
            {
                // Créer une nouvelle colonne
                var col = new GridColumn
                          {
                              Field = item.Libelle,
                              Width = "100",
                              HeaderTemplate = value => builder => builder.AddContent(1, ContenuHeaderTemplate(item)),
                              Template = value =>
                                         {
                                             var ligne = value as Fonctionnalite;
                                             // A row lacking this column's right renders a default
                                             // Droit instead of failing.
                                             var droit = ligne.Droits.FirstOrDefault(d => d.Libelle == item.Libelle) ?? new Droit();

                                             return builder => builder.AddContent(1, ContenuTemplate(droit));
                                         },
                              AllowFiltering = false,
                              AllowSorting = false
                          };

                DefaultGrid.Columns.Add(col);
            }
        }

        // Réajuste la taille des colonnes
        await DefaultGrid.AutoFitColumnsAsync();

        // Rafraîchit le tableau
        await DefaultGrid.Refresh();
    }

    private void OnClickHeader(Droit droit)
    {
        // The first row sets the new state. If its right is true, or absent (which defaults to
        // true), every row's matching right becomes false. Rights are matched by Nom here,
        // although columns are matched by Libelle.
        var valeur = Fonctionnalites.FirstOrDefault()?.Droits?.FirstOrDefault(d => d.Nom == droit.Nom)?.Valeur ?? true;
        Fonctionnalites.ForEach(f =>
                                {
                                    var droitLigne = f.Droits.FirstOrDefault(d => d.Nom == droit.Nom);
                                    if (droitLigne is not null)
                                    {
                                        droitLigne.Valeur = !valeur;
                                    }
                                });
    }

    private async Task HandleCellSelecting(RowSelectEventArgs<Fonctionnalite> args)
    {
        var fonctionnalite = Fonctionnalites.FirstOrDefault(f => f.Nom == args.Data.Nom);
        var valeur = fonctionnalite?.Droits?.FirstOrDefault()?.Valeur ?? true;
        // The row is matched by Nom, and its first right's inverse is applied to all of its
        // rights.
        fonctionnalite?.Droits.ForEach(d => d.Valeur = !valeur);
        // Clearing the selection lets the same row be clicked again to toggle back.
        await DefaultGrid.ClearRowSelectionAsync();
    }

    #endregion
}
