/*
 * Renders a dashboard of blocks that a subclass supplies through Charger into blocElements, placed
 * in numbered drop zones across one or two rows and rearranged by drag and drop. On initialisation
 * the date search is restored from local storage, the blocks are loaded, each is wrapped in a
 * DropItem, and any arrangement saved in the session options is applied before the row sizes are
 * computed. Dropping a block swaps it with the block already in the target zone and writes the
 * whole arrangement back to the session options. Resize and session state subscriptions live until
 * DisposeAsync.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Web;
using Authentification.Modeles;
using Authentification.Store;
using Blazored.LocalStorage;
using BlazorAnimate;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Services;
using Newtonsoft.Json;
using Partage.Composants.Champs;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Composants.TableauDeBord.Modeles;
using Partage.Helpers;
using Syncfusion.Blazor.Grids;
using Task = System.Threading.Tasks.Task;



namespace Partage.Composants.TableauDeBord;

/// <summary>
/// Base dashboard component whose render tree is built in code; derived dashboards override Charger
/// to fill blocElements and may read dateDebut and dateFin to scope their data.
/// </summary>
public class TableauDeBord : ComponentBase, IAsyncDisposable
{
    [Inject] protected IState<AuthentificationState> AuthentificationState { get; set; } = null!;
    [Inject] protected NavigationManager Navigation { get; set; } = null!;
    [Inject] private ISyncLocalStorageService LocalStorage { get; set; } = null!;
    [Inject] private IBrowserViewportService ResizeService { get; set; } = null!;
    [Inject] private HttpClient HttpClient { get; set; } = null!;
    [Inject] private ResourcesHelper ResourcesHelper { get; set; } = null!;

    /// <summary>
    /// True while statistics are loading; BuildRenderTree then shows only the date search and the
    /// Chargement spinner instead of the blocks.
    /// </summary>
    private bool chargement = false;
    /// <summary>
    /// dateDebut and dateFin are recomputed from RechercheDate on every ChargerStatistiques call,
    /// before Charger runs, so derived classes see the current period.
    /// </summary>
    protected DateTime dateDebut;
    protected DateTime dateFin;
    /// <summary>
    /// When true, blocks can be neither dragged nor dropped; it is refreshed on initialisation,
    /// after the first render and on every resize notification.
    /// </summary>
    private bool isMdAndDown = false;
    /// <summary>
    /// Zone counts for the first and second rows, set by Calcul; their sum always equals the number
    /// of drop items.
    /// </summary>
    private int nbLine1 = 0;
    private int nbLine2 = 0;
    /// <summary>
    /// Fixed key for the resize subscription so DisposeAsync removes exactly the subscription added
    /// in OnAfterRenderAsync.
    /// </summary>
    private readonly Guid idAbonnementTaille = Guid.NewGuid();

    /// <summary>
    /// Filled by derived classes in Charger; ChargerStatistiques turns each entry into one
    /// DropItem, in list order.
    /// </summary>
    protected List<RenderFragment> blocElements = new();

    private List<DropItem> dropItems;

    [Parameter] public string NomModule { get; set; } = null!;
    [Parameter] public string? Titre { get; set; }
    [Parameter] public bool AfficherRechercheDate { get; set; } = true;
    public RechercheConfigurationDate RechercheDate { get; set; } = new();

    /// <summary>
    /// Zone names run DropZone1 to DropZoneN and match both the initial Identifier of each DropItem
    /// and the zones drawn in BuildRenderTree.
    /// </summary>
    private static string DropZoneName(int x) => $"DropZone{x}";

    /// <summary>
    /// Handles a drop by swapping: with Item1 in DropZone1 and Item3 in DropZone3, dropping Item1
    /// on DropZone3 gives Item1 DropZone3 and Item3 DropZone1, so each zone keeps one block.
    /// </summary>
    private void ItemUpdated(MudItemDropInfo<DropItem> dropInfo)
    {
        // The source zone is kept before the item's Identifier is overwritten, because the
        // displaced block is moved into it.
        var precedente = dropInfo.Item.Identifier;
        dropInfo.Item.Identifier = dropInfo.DropzoneIdentifier;

        // The name check excludes the dragged item itself, which already carries the target
        // identifier; dropping into the item's own zone finds nothing and changes nothing.
        var item = dropItems.FirstOrDefault(i => i.Identifier == dropInfo.DropzoneIdentifier && i.Name != dropInfo.Item.Name);

        if (item != null) item.Identifier = precedente;


        // Names are unique because ChargerStatistiques numbers them by position, so Add never
        // meets a duplicate key here.
        var dictionnaire = new Dictionary<string, string>();

        foreach (var d in dropItems)
        {
            dictionnaire.Add(d.Name, d.Identifier);
        }

        // The full layout, for example
        // {"Item1":"DropZone3","Item2":"DropZone2","Item3":"DropZone1"}, is stored as JSON under
        // the module's disposition option and passed with the HttpClient to EnregistrerOptions.
        AuthentificationState.Value.Authentification.ModifierOption(NomOptionDisposition(), JsonConvert.SerializeObject(dictionnaire));
        Authentification.Modeles.Authentification.EnregistrerOptions(AuthentificationState.Value, HttpClient);
    }

    /// <summary>
    /// Option keys are prefixed with NomModule, so a module named Ventes stores its layout under
    /// VentesDispositionTableauDeBord and modules never share a layout.
    /// </summary>
    private string NomOptionDisposition() => NomModule + "DispositionTableauDeBord";
    private string NomOption(string nomBloc) => NomModule + nomBloc + "OptionsTableauDeBord";

    private static string Ligne(int x) => $"Ligne {x}";


    /// <summary>
    /// Builds a Bloc titled titre containing lines text rows reading Ligne 1 to Ligne n.
    /// </summary>
    protected RenderFragment BlocElement(int lines, string titre, string css) => builder =>
    {
        builder.OpenComponent<Bloc>(0);
        builder.AddAttribute(1, "Titre", titre);
        builder.AddAttribute(3, "ChildContent", new RenderFragment(contenu =>
        {
            for (int i = 1; i <= lines; i++)
            {
                // The loop counter is copied because C# shares one for-loop variable across
                // iterations; without the copy every deferred fragment would read lines + 1.
                var x = i;
                contenu.OpenComponent<MudText>(4);
                contenu.AddAttribute(5, "ChildContent", new RenderFragment(texte => texte.AddContent(6, Ligne(x))));
                contenu.CloseComponent();
            }
        }));
        builder.CloseComponent();
    };

    private string Color()
    {
        var random = new Random(DateTime.Now.Millisecond);
        Thread.Sleep(10);
        var colors = new List<string> { "deeppink", "deepskyblue", "violet", "limegreen" };
        var randomIndex = random.Next(colors.Count);
        return colors[randomIndex];
    }

    /// <summary>
    /// Splits the blocks over two rows: fewer than four stay on one row; from four up the first row
    /// gets half rounded down and the second the rest, so 5 blocks give 2 and 3, and 0 blocks give
    /// 0 and 0.
    /// </summary>
    private void Calcul()
    {
        if (dropItems.Count < 4)
        {
            nbLine1 = dropItems.Count;
            nbLine2 = 0;
        }
        else
        {
            var nb = dropItems.Count / 2;
            nbLine1 = nb;
            nbLine2 = nb + dropItems.Count % 2;
        }
    }

    /// <summary>
    /// Lowercased module name, so a module named Ventes uses the key
    /// ventes-tableau-de-bord-recherche-date.
    /// </summary>
    private string CleLocalStorageTableauDeBordRechercheDate() => $"{NomModule.ToLower()}-tableau-de-bord-recherche-date";

    protected override async Task OnInitializedAsync()
    {
        // The window size is read before Initialiser so the drag rules are right in the first
        // render, before the resize subscription exists.
        var size = await ResizeService.GetCurrentBrowserWindowSizeAsync();
        isMdAndDown = Ui.IsMdAndDown(size);
        await Initialiser();
        await base.OnInitializedAsync();
    }

    protected async Task Initialiser()
    {
        // With nothing stored, the search falls back to a dynamic period of the last 7 days.
        RechercheDate = LocalStorage.GetItem<RechercheConfigurationDate>(CleLocalStorageTableauDeBordRechercheDate());
        if (RechercheDate == null) RechercheDate = new RechercheConfigurationDate { Code = CodeDate.Dynamique, Type = TypeDateDynamique.Jours, Duree = 7 };

        // Statistics load before the state subscription and the ActualiserLien assignment, so
        // neither can trigger a reload while the first load runs.
        await ChargerStatistiques();

        ((IStateChangedNotifier)AuthentificationState).StateChanged += OnAuthentificationStateOnStateChanged;

        // Charger of this instance is assigned to Ui.ActualiserLien, replacing whatever delegate
        // was there before.
        Ui.ActualiserLien = Charger;
    }

    /// <summary>
    /// Runs on initialisation and on the date search OnClick; it saves the search, reloads data,
    /// then rebuilds the drop items from scratch.
    /// </summary>
    private async Task ChargerStatistiques()
    {
        LocalStorage.SetItem(CleLocalStorageTableauDeBordRechercheDate(), RechercheDate);

        (dateDebut, dateFin) = RechercheDate.ObtenirDates();

        // The spinner is shown and a render requested before awaiting Charger, so the user sees it
        // during the load.
        chargement = true;
        StateHasChanged();

        await Charger();

        dropItems = new List<DropItem>();

        foreach (var composant in blocElements)
        {
            // Block n gets the name Itemn and starts in DropZonen, so without a saved layout
            // blocks appear in list order.
            dropItems.Add(new DropItem { Composant = composant, Name = $"Item{dropItems.Count + 1}", Identifier = DropZoneName(dropItems.Count + 1) });
        }

        var optionDisposition = AuthentificationState.Value.Authentification.Options.FirstOrDefault(o => o.Cle == NomOptionDisposition());

        if (optionDisposition != null)
        {
            // Saved entries overwrite the default zone; keys naming no current block, such as
            // Item7 when only five blocks exist, are ignored.
            var disposition = JsonConvert.DeserializeObject<Dictionary<string, string>>(optionDisposition.Valeur);

            foreach (var kvp in disposition!)
            {
                var dropItem = dropItems.FirstOrDefault(d => d.Name == kvp.Key);

                if (dropItem != null)
                {
                    dropItem.Identifier = kvp.Value;
                }
            }
        }

        // Row sizes depend only on the block count, so they are computed after the drop items are
        // rebuilt.
        Calcul();

        // Cleared without an explicit StateHasChanged; the render after the awaited lifecycle or
        // event callback shows the blocks.
        chargement = false;
    }

    /// <summary>
    /// Extension point for derived dashboards; the base does nothing, which leaves blocElements
    /// empty and no zones drawn.
    /// </summary>
    protected virtual Task Charger()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reloads only when the new session state is valid and the current relative address contains
    /// tableaudebord in any letter case; it calls Charger alone, so the drop items and layout are
    /// not rebuilt.
    /// </summary>
    private void OnAuthentificationStateOnStateChanged(object? sender, EventArgs e)
    {
        if (sender is State<AuthentificationState> state)
        {
            if (state.Value.Authentification.EstValide())
            {
                if (Navigation.ToBaseRelativePath(Navigation.Uri).ToLower().Contains("tableaudebord"))
                {
                    Charger();
                }
            }
        }
    }

    /// <summary>
    /// The option argument is not read; any option change just requests a new render.
    /// </summary>
    protected void OnOptionChanged(IOptionTableauDeBord option)
    {
        StateHasChanged();
    }

    /// <summary>
    /// The resize subscription is set up on the first render only, and the size is read again in
    /// case it changed since initialisation.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await ResizeService.SubscribeAsync(idAbonnementTaille, async evenement =>
            {
                isMdAndDown = Ui.IsMdAndDown(evenement.BrowserWindowSize);
                // InvokeAsync makes the re-render run on the renderer's context even when the
                // notification arrives from outside it.
                await InvokeAsync(StateHasChanged);
            }, new ResizeOptions { ReportRate = 50, NotifyOnBreakpointOnly = false });

            var size = await ResizeService.GetCurrentBrowserWindowSizeAsync();
            isMdAndDown = Ui.IsMdAndDown(size);
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// The dashboard left no longer listens to the session or the window size.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        ((IStateChangedNotifier)AuthentificationState).StateChanged -= OnAuthentificationStateOnStateChanged;
        await ResizeService.UnsubscribeAsync(idAbonnementTaille);
    }

    /// <summary>
    /// Lets outside code show the spinner; only ChargerStatistiques sets chargement back to false.
    /// </summary>
    public void ActiverChargement()
    {
        chargement = true;
        StateHasChanged();
    }

    /// <summary>
    /// Fades in a full-width container holding, in order, the optional date search, either the
    /// spinner or the optional title and the drop zones, followed by a style element sized to the
    /// row counts.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Animate>(0);
        builder.AddAttribute(1, "Animation", Animations.FadeIn);
        builder.AddAttribute(2, "Duration", TimeSpan.FromSeconds(1.5d));
        builder.AddAttribute(3, "class", "animate-grid");
        builder.AddAttribute(4, "ChildContent", new RenderFragment(animation =>
        {
            animation.OpenComponent<MudContainer>(5);
            animation.AddAttribute(6, "MaxWidth", MaxWidth.False);
            animation.AddAttribute(7, "Class", "pa-0 h-100 w-100 d-flex flex-column");
            animation.AddAttribute(8, "ChildContent", new RenderFragment(conteneur =>
            {
                if (AfficherRechercheDate)
                {
                    conteneur.OpenComponent<MudItem>(9);
                    conteneur.AddAttribute(10, "Class", "flex-grow-0 d-flex");
                    conteneur.AddAttribute(11, "ChildContent", new RenderFragment(recherche =>
                    {
                        recherche.OpenComponent<RechercheDateTableauDeBord>(12);
                        // Clicking search saves the chosen period and reloads everything; the
                        // two-way binding keeps RechercheDate in step beforehand.
                        recherche.AddAttribute(13, "OnClick", EventCallback.Factory.Create(this, ChargerStatistiques));
                        recherche.AddAttribute(14, "NomModule", NomModule);
                        recherche.AddAttribute(15, "RechercheDate", RechercheDate);
                        recherche.AddAttribute(16, "RechercheDateChanged", EventCallback.Factory.Create<RechercheConfigurationDate>(this, valeur => RechercheDate = valeur));
                        recherche.CloseComponent();
                    }));
                    conteneur.CloseComponent();
                }

                if (chargement)
                {
                    conteneur.OpenComponent<MudItem>(17);
                    conteneur.AddAttribute(18, "Class", "h-100 w-100");
                    conteneur.AddAttribute(19, "ChildContent", new RenderFragment(attente =>
                    {
                        attente.OpenComponent<Chargement>(20);
                        attente.CloseComponent();
                    }));
                    conteneur.CloseComponent();
                    // The return leaves only the container's fragment, so while loading neither
                    // the title nor the zones are emitted, yet the style element is still added.
                    return;
                }

                if (!string.IsNullOrEmpty(Titre))
                {
                    conteneur.OpenComponent<MudPaper>(21);
                    conteneur.AddAttribute(22, "Elevation", 0);
                    conteneur.AddAttribute(23, "Class", "flex-grow-0 mt-2 mb-2");
                    conteneur.AddAttribute(24, "Style", "border:1px solid var(--tableau-contour);");
                    conteneur.AddAttribute(25, "ChildContent", new RenderFragment(papier =>
                    {
                        papier.OpenComponent<MudText>(26);
                        papier.AddAttribute(27, "Style", "text-align:center;");
                        papier.AddAttribute(28, "ChildContent", new RenderFragment(texte =>
                        {
                            texte.OpenComponent<MudIcon>(29);
                            texte.AddAttribute(30, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><rect height=\"11\" width=\"4\" x=\"4\" y=\"9\"/><rect height=\"4\" width=\"4\" x=\"4\" y=\"4\"/><rect height=\"4\" width=\"4\" x=\"10\" y=\"7\"/><rect height=\"4\" width=\"4\" x=\"16\" y=\"10\"/><rect height=\"5\" width=\"4\" x=\"16\" y=\"15\"/><rect height=\"8\" width=\"4\" x=\"10\" y=\"12\"/></g></g>");
                            texte.AddAttribute(31, "Color", MudBlazor.Color.Primary);
                            texte.CloseComponent();
                            texte.AddMarkupContent(32, " ");
                            texte.AddContent(33, Titre);
                        }));
                        papier.CloseComponent();
                    }));
                    conteneur.CloseComponent();
                }

                conteneur.OpenComponent<MudItem>(34);
                conteneur.AddAttribute(35, "Class", "flex-grow-1 pt-2 pb-2");
                conteneur.AddAttribute(36, "ChildContent", new RenderFragment(zone =>
                {
                    zone.OpenComponent<MudDropContainer<DropItem>>(37);
                    zone.AddAttribute(38, "ItemDraggingClass", "h-100 item-dragging-class");
                    // On medium and smaller layouts no drop is accepted anywhere, matching
                    // ItemDisabled on each zone.
                    zone.AddAttribute(39, "CanDrop", new Func<DropItem, string, bool>((item, identifier) => !isMdAndDown));
                    zone.AddAttribute(40, "CanDropClass", "can-drop");
                    zone.AddAttribute(41, "Items", dropItems);
                    // Each zone shows the items whose Identifier equals its name, which is how a
                    // changed Identifier moves a block.
                    zone.AddAttribute(42, "ItemsSelector", new Func<DropItem, string, bool>((item, dropzone) => item.Identifier == dropzone));
                    zone.AddAttribute(43, "ItemDropped", EventCallback.Factory.Create<MudItemDropInfo<DropItem>>(this, ItemUpdated));
                    zone.AddAttribute(44, "Class", "h-100 d-flex flex-wrap flex-grow-1");
                    zone.AddAttribute(45, "ChildContent", new RenderFragment(depot =>
                    {
                        depot.OpenComponent<MudItem>(46);
                        depot.AddAttribute(47, "Class", "gap-y-3 d-flex flex-column h-100 w-100");
                        depot.AddAttribute(48, "Style", "align-items: stretch");
                        depot.AddAttribute(49, "ChildContent", new RenderFragment(lignes =>
                        {
                            lignes.OpenComponent<MudItem>(50);
                            lignes.AddAttribute(51, "Class", "line-1 d-flex flex-column flex-lg-row gap-x-3 gap-y-3");
                            lignes.AddAttribute(52, "ChildContent", new RenderFragment(ligne =>
                            {
                                // First-row zones are numbered 1 to nbLine1.
                                for (var i = 1; i <= nbLine1; i++)
                                {
                                    var numero = i;
                                    ligne.OpenComponent<MudDropZone<DropItem>>(53);
                                    ligne.AddAttribute(54, "ItemDisabled", new Func<DropItem, bool>(item => isMdAndDown));
                                    ligne.AddAttribute(55, "CanDrop", new Func<DropItem, bool>(item => true));
                                    ligne.AddAttribute(56, "Identifier", DropZoneName(numero));
                                    ligne.AddAttribute(57, "Class", "dashboard-drop-zone rounded mud-background-gray");
                                    ligne.CloseComponent();
                                }
                            }));
                            lignes.CloseComponent();

                            if (nbLine2 > 0)
                            {
                                lignes.OpenComponent<MudItem>(58);
                                lignes.AddAttribute(59, "Class", "line-2 d-flex flex-column flex-lg-row gap-x-3 gap-y-3");
                                lignes.AddAttribute(60, "ChildContent", new RenderFragment(ligne =>
                                {
                                    for (var i = 1; i <= nbLine2; i++)
                                    {
                                        // Second-row numbering continues from the first, so with 2
                                        // and 3 zones the second row holds DropZone3 to DropZone5.
                                        var numero = nbLine1 + i;
                                        ligne.OpenComponent<MudDropZone<DropItem>>(61);
                                        ligne.AddAttribute(62, "ItemDisabled", new Func<DropItem, bool>(item => isMdAndDown));
                                        ligne.AddAttribute(63, "CanDrop", new Func<DropItem, bool>(item => true));
                                        ligne.AddAttribute(64, "Identifier", DropZoneName(numero));
                                        ligne.AddAttribute(65, "Class", "dashboard-drop-zone rounded mud-background-gray");
                                        ligne.CloseComponent();
                                    }
                                }));
                                lignes.CloseComponent();
                            }
                        }));
                        depot.CloseComponent();
                    }));
                    // Each item is drawn by rendering the block fragment it wraps.
                    zone.AddAttribute(66, "ItemRenderer", new RenderFragment<DropItem>(context => rendu => rendu.AddContent(67, context.Composant)));
                    zone.CloseComponent();
                }));
                conteneur.CloseComponent();
            }));
            animation.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(69, "style");
        builder.AddMarkupContent(70, @"
    .can-drop {
        box-shadow: 0 0 10px 2px var(--mud-palette-primary);
    }

    .dashboard-drop-zone {
        flex: 1 1 0;
    }

        .dashboard-drop-zone .mud-drop-item {
            height: 100% !important;
        }


    .line-1 {
        height: ");
        // With two rows each takes half the height, otherwise the first row takes it all and the
        // second none.
        builder.AddContent(71, nbLine2 > 0 ? "50%;" : "100%;");
        builder.AddMarkupContent(72, @"
    }

    .line-2 {
        height: ");
        builder.AddContent(73, nbLine2 > 0 ? "50%;" : "0;");
        builder.AddMarkupContent(74, @"
    }


    @media screen and (max-width: 1280px) {
        .line-1 {
            height: 100%;
        }

        .line-2 {
            height: ");
        // Below 1280 pixels the rows stack and each present row takes full height.
        builder.AddContent(75, nbLine2 > 0 ? "100%;" : "0;");
        builder.AddMarkupContent(76, @"
        }
    }

");
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one dashboard block; Name is the stable key used in the saved layout, and Identifier
    /// names the zone that currently shows it.
    /// </summary>
    public class DropItem
    {
        public RenderFragment Composant { get; set; } = null!;
        public string Name { get; init; } = null!;
        public string Identifier { get; set; } = null!;
    }
}
