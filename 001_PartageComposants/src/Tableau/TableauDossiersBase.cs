/*
 * Renders a Syncfusion grid of the dossiers held by the cascaded page, plus a selected-dossiers
 * label for narrow screens and one for wide screens, and keeps the layout in step with the browser
 * viewport. During initialization, the column widths and visibility saved in local storage are
 * merged into the grid's current persisted state. When the grid has a column missing from storage,
 * the merged state is kept and applied at the next completed grid action. Row selection events set
 * each dossier's Selectionne flag, refresh the toolbar and labels, then notify the parent. Renders
 * are gated by ShouldRender, and a plain row click opens the dossier through MessageClick while a
 * Ctrl-click toggles copying an identifier or state to the clipboard.
 */
using Blazored.LocalStorage;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using MudBlazor;
using MudBlazor.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Partage.Composants.BarreOutils;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Helpers;

using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Spinner;

using System.Linq.Expressions;

namespace Partage.Composants.Tableau
{
    /// <summary>
    /// Implementing IHandleEvent by only invoking the callback removes the re-render ComponentBase
    /// would otherwise queue after every event, so rendering happens only through explicit
    /// StateHasChanged calls, parameter updates and the rules in ShouldRender.
    /// </summary>
    public abstract class TableauDossiersBase<TItem> : ComponentBase, IBrowserViewportObserver, IHandleEvent, IAsyncDisposable where TItem : IDossier
    {
        [Inject]
        private ILocalStorageService LocalStorage { get; set; } = default!;

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; } = default!;
        
        /// <summary>
        /// Set to false when a grid action begins and back to true when it completes.
        /// </summary>
        private bool gridLoaded;
        private bool ChargementSpinner;
        /// <summary>
        /// Holds the merged grid state JSON built by VerificationColonnes; GestionEtatsColonnes
        /// pushes it to the grid only while hasNouvelleColonne is true.
        /// </summary>
        private string? state;
        private bool hasNouvelleColonne;
        /// <summary>
        /// Zero means no identifier or state is shown. A Ctrl-click stores the dossier's
        /// identifier, and the next Ctrl-click resets the field to zero whichever dossier is
        /// clicked.
        /// </summary>
        protected int idDossierAffiche, idDossierPourEtatAffiche;
        /// <summary>
        /// True while a MessageClick handler is running, so OnOpen can drop clicks that overlap it.
        /// </summary>
        private bool openEnCours;
        /// <summary>
        /// Remembers that a render was asked for while rendering was disabled or the page was
        /// loading, so the first ShouldRender call after loading ends returns true once.
        /// </summary>
        private bool tryShouldRender;

        /// <summary>
        /// Both labels are captured by reference in BuildRenderTree and stay null until their
        /// MudHidden content renders, which is why every call on them is null-conditional.
        /// </summary>
        private LibelleDossiersSelectionnes<TItem>? composantLibelleDossiersSelectionnes;
        private LibelleDossiersSelectionnes<TItem>? composantLibelleDossiersSelectionnesMobile;

        /// <summary>
        /// rowDirection follows the viewport; oldRowDirection is the value ShouldRender last let
        /// through, and a mismatch between them forces one render.
        /// </summary>
        private RowDirection rowDirection;
        private RowDirection oldRowDirection;

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the first
        /// render has run.
        /// </summary>
        public SfGrid<TItem> DefaultGrid { get; set; }

        public virtual BarreOutilsBase<TItem> BarreOutils { get; set; }

        [CascadingParameter]
        public PageBase<TItem> Page { get; set; }

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        [Parameter]
        public EventCallback OnSelectionChanged { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public EventCallback OnAppliquerLesFiltres { get; set; }

        public virtual IOptions? Options { get; set; }

        [Parameter]
        public string TexteTableauVide { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public int MaxAvatarGroupe { get; set; }

        [Inject]
        protected IJSRuntime? JsRuntime { get; set; }

        [Inject]
        protected Avatar Avatar { get; set; } = default!;

        /// <summary>
        /// Used as the grid ID, as the suffix of the local storage key read by
        /// VerificationColonnes, and as the argument to the accessibility script.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Caches the click actions per dossier identifier so each render hands the grid the same
        /// delegate instances. It must be assigned before ObtenirOpenAction or
        /// ObtenirAfficherEtatAction runs.
        /// </summary>
        protected Dictionary<int, ActionDossier> actionDossierDictionary = null!;

        private bool isSmallerThanMd;

        public List<string> FiltreEtatsTextuels = null!;
        /// <summary>
        /// While true, ShouldRender refuses every render but records the request so that one render
        /// still follows later.
        /// </summary>
        public bool DesactiverShouldRender;

        /// <summary>
        /// Becomes true once the injection script reports success, after which OnActionComplete no
        /// longer calls it.
        /// </summary>
        private bool isInjectComposant;

        /// <summary>
        /// Wired to the grid's Created event. Parent filters run first, and the grid is refreshed
        /// only when the page holds search text.
        /// </summary>
        public virtual async Task AppliquerLesFiltres()
        {
            await OnAppliquerLesFiltres.InvokeAsync();

            if (!string.IsNullOrEmpty(Page.Recherche))
            {
                await DefaultGrid?.Refresh();
            }
        }

        /// <summary>
        /// Recomputes Selectionne from scratch: every dossier is cleared, then the grid's selected
        /// records are set. Only deselection resets the flags; SelectionChanged sets them. Both
        /// notify OnSelectionChanged.
        /// </summary>
        public async Task DeselectionChanged(RowDeselectEventArgs<TItem> args)
        {
            if (Page.Dossiers == null)
            {
                return;
            }

            Page.Dossiers.ForEach(d => d.Selectionne = false);
            DefaultGrid.SelectedRecords.ForEach(d => d.Selectionne = true);
            ActualisationOnSelect();
            await OnSelectionChanged.InvokeAsync();
        }

        /// <summary>
        /// Only sets flags to true. Flags of rows that are no longer selected are cleared by
        /// DeselectionChanged, not here.
        /// </summary>
        public async Task SelectionChanged(RowSelectEventArgs<TItem> args)
        {
            if (Page.Dossiers == null)
            {
                return;
            }
            DefaultGrid.SelectedRecords.ForEach(d => d.Selectionne = true);
            ActualisationOnSelect();
            await OnSelectionChanged.InvokeAsync();
        }

        protected override async Task OnInitializedAsync()
        {
            // The viewport is read before the first render so that the grid's initial row height,
            // adaptive mode and row direction already match the screen.
            isSmallerThanMd = Ui.IsSmallerThanMd(await BrowserViewportService.GetCurrentBrowserWindowSizeAsync());
            rowDirection = isSmallerThanMd ? RowDirection.Vertical : RowDirection.Horizontal;
            await VerificationColonnes();
            await base.OnInitializedAsync();
        }

        private async Task VerificationColonnes()
        {
            try
            {
                dynamic? localStorageDataGridEtat = null;
                // With Id "dossiers", for example, the key read is "griddossiers"; a missing or
                // empty value ends the merge without changes.
                string data = await LocalStorage.GetItemAsync<string>("grid" + Id);

                if (!string.IsNullOrEmpty(data))
                {
                    localStorageDataGridEtat = JsonConvert.DeserializeObject(data);
                }

                if (localStorageDataGridEtat == null)
                {
                    return;
                }

                // The stored JSON is expected to have a columns array; any other shape throws and
                // is handled by the catch below.
                JArray localStorageColonnes = localStorageDataGridEtat.columns;

                // This runs from OnInitializedAsync, after the awaited viewport call has let the
                // first render capture DefaultGrid; without a grid it returns.
                if (DefaultGrid == null)
                {
                    return;
                }

                // The current persisted state lists every column the grid declares now, which is
                // why it drives the loop.
                state = await DefaultGrid.GetPersistDataAsync();
                dynamic gridCourantDataGridEtat = JsonConvert.DeserializeObject(state);
                JArray gridCourantColonnes = gridCourantDataGridEtat.columns;

                // Columns are matched by field. With stored fields A and B and current fields A, B
                // and C, C sets hasNouvelleColonne while A and B take their stored width and
                // visibility.
                foreach (dynamic colonne in gridCourantColonnes)
                {
                    if (!localStorageColonnes.Any(c => (string?)c["field"] == (string?)colonne.field))
                    {
                        hasNouvelleColonne = true;
                    }
                    else
                    {
                        dynamic? colonneEnregistree = localStorageColonnes.FirstOrDefault(c => (string?)c["field"] == (string?)colonne.field);
                        // The column objects are elements of gridCourantDataGridEtat, so these
                        // edits land directly in the state that is serialized below.
                        colonne.width = colonneEnregistree.width;
                        colonne.visible = colonneEnregistree.visible;
                    }
                }

                // When every current column is found in storage, state is not re-serialized and
                // the flag stays false, so GestionEtatsColonnes leaves the grid's own persisted
                // state alone.
                if (!hasNouvelleColonne)
                {
                    return;
                }

                gridCourantDataGridEtat.columns = gridCourantColonnes;
                state = JsonConvert.SerializeObject(gridCourantDataGridEtat);
            }
            catch (Exception ex)
            {
                // Any parsing or shape failure is only logged, and the grid keeps its current
                // state.
                Console.WriteLine($"Erreur VerificationColonnes : {ex}");
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // fireImmediately makes NotifyBrowserViewportChangeAsync run right away with the
                // current size.
                await BrowserViewportService.SubscribeAsync(this, fireImmediately: true);

                // The page's search text is applied once the grid exists, which happens only after
                // the first render.
                if (!string.IsNullOrWhiteSpace(Page.Recherche))
                {
                    await Rechercher(Page.Recherche);
                }

                Page.FiltreEtatsTextuels = Page.EtatsRecherches();
            }

            // On every render, a search key still held by the grid while the page has no search
            // text is cleared by searching with that empty text.
            if (!string.IsNullOrEmpty(DefaultGrid?.SearchSettings.Key) && string.IsNullOrEmpty(Page.Recherche))
            {
                await DefaultGrid.SearchAsync(Page.Recherche);
            }

            // On small screens the toolbar is replaced by the column chooser alone, and this
            // assignment repeats on every render.
            if (Ui.IsSmallerThanMd())
            {
                DefaultGrid.Toolbar = new List<string>() { "ColumnChooser" };
            }

            await base.OnAfterRenderAsync(firstRender);
        }
        
        /// <summary>
        /// Notifications arrive only when the breakpoint changes, throttled by the report rate, so
        /// ordinary resizing within one breakpoint triggers nothing.
        /// </summary>
        ResizeOptions IBrowserViewportObserver.ResizeOptions { get; } = new()
        {
            ReportRate = Constantes.DefaultDrawingDuration,
            NotifyOnBreakpointOnly = true,
        };
        
        /// <summary>
        /// Called after each completed grid action. The merged column state is pushed once, then
        /// the flag is cleared so later actions skip it.
        /// </summary>
        private void GestionEtatsColonnes()
        {
            if (!hasNouvelleColonne)
            {
                return;
            }

            DefaultGrid.SetPersistDataAsync(state);
            hasNouvelleColonne = false;
        }

        /// <summary>
        /// Refreshes the page toolbar and both selection labels so they show the new Selectionne
        /// flags.
        /// </summary>
        private void ActualisationOnSelect()
        {
            Page.BarreOutilsBase?.Actualiser();
            composantLibelleDossiersSelectionnes?.Actualiser();
            composantLibelleDossiersSelectionnesMobile?.Actualiser();
        }
        
        private void OnActionBegin()
        {
            gridLoaded = false;
        }

        /// <summary>
        /// Order matters: the pending column state goes first, then the desktop label injection is
        /// tried on medium and wider screens until the script reports success, then the labels are
        /// refreshed and the accessibility script runs with the grid Id.
        /// </summary>
        private async Task OnActionComplete()
        {
            GestionEtatsColonnes();
            gridLoaded = true;

            if (!isInjectComposant && Ui.IsMdAndUp()) {
                isInjectComposant = await JsRuntime!.InvokeAsync<bool>("injectComposantLibelleSelectionneDataGrid");
            }

            if (isInjectComposant) {
                composantLibelleDossiersSelectionnes?.Actualiser();
            } 

            composantLibelleDossiersSelectionnesMobile?.Actualiser();

            await JsRuntime!.InvokeVoidAsync("setAccessibilityTableau", Id, "Dossiers");
        }
        
        /// <summary>
        /// Returns null when the grid's filtered records are not a List&lt;TItem&gt;.
        /// </summary>
        public async Task<List<TItem>?> ObtenirDossiersAffiches()
        {
            return await DefaultGrid.GetFilteredRecordsAsync() as List<TItem>;
        }

        /// <summary>
        /// Trace: while Page.Chargement is true every call returns true and sets tryShouldRender.
        /// The first call after loading ends returns true and clears it. After that, a render
        /// passes only when rowDirection differs from the last rendered value.
        /// </summary>
        protected override bool ShouldRender()
        {
            if (DesactiverShouldRender)
            {
                tryShouldRender = true;
                return false;
            }

            if (Page.Chargement || Page.Dossiers == null)
            {
                tryShouldRender = true;
                return true;
            }

            if (!Page.Chargement && tryShouldRender)
            {
                tryShouldRender = false;
                return true;
            }

            if (oldRowDirection != rowDirection)
            {
                oldRowDirection = rowDirection;
                return true;
            }

            return false;
        }

        Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object? arg)
        {
            return callback.InvokeAsync(arg);
        }

        [Parameter]
        public EventCallback<TItem> MessageClick { get; set; }        

        /// <summary>
        /// Selection is cleared before the refresh so the reloaded rows start unselected.
        /// StateHasChanged is still subject to ShouldRender.
        /// </summary>
        public async Task Actualiser()
        {
            await DefaultGrid.ClearSelectionAsync();
            await DefaultGrid.Refresh();
            StateHasChanged();
        }

        /// <summary>
        /// Acts only on Ctrl-click. The first click records the dossier and copies its Etat value
        /// to the clipboard; the next one hides it again.
        /// </summary>
        public void AfficherEtat(MouseEventArgs e, IDossier dossier)
        {
            if (!e.CtrlKey)
            {
                return;
            }

            if (idDossierPourEtatAffiche == 0)
            {
                idDossierPourEtatAffiche = dossier.Identifiant;
                JsRuntime!.InvokeVoidAsync("writeToClipboard", dossier.Etat.ToString());
            }
            else
            {
                idDossierPourEtatAffiche = 0;
            }
        }
        /// <summary>
        /// A plain click opens the dossier only when a parent has bound MessageClick; overlapping
        /// clicks are dropped by the guard in OnOpen.
        /// </summary>
        public void Open(MouseEventArgs e, TItem dossier)
        {
            if (e.CtrlKey)
            {
                if (idDossierAffiche == 0)
                {
                    idDossierAffiche = dossier.Identifiant;
                    JsRuntime!.InvokeVoidAsync("writeToClipboard", idDossierAffiche.ToString());
                }
                else
                {
                    idDossierAffiche = 0;
                }
            }
            else
            {
                if (MessageClick.HasDelegate)
                {
                    OnOpen(dossier);
                }
            }
        }

        public Task Rechercher(string text)
        {
            return DefaultGrid.SearchAsync(text);
        }

        /// <summary>
        /// The closures capture this dossier instance, and the pair is stored under its identifier
        /// for reuse.
        /// </summary>
        private ActionDossier CreerActions(TItem dossier)
        {
            ActionDossier actionDossier = new ActionDossier()
            {
                OpenAction = e => Open(e, dossier),
                AfficherEtatAction = e => AfficherEtat(e, dossier),
            };
            actionDossierDictionary.Add(dossier.Identifiant, actionDossier);
            return actionDossier;
        }

        /// <summary>
        /// Lookup is by identifier, so a later item instance with the same identifier receives the
        /// actions bound to the first instance cached.
        /// </summary>
        protected Action<MouseEventArgs> ObtenirOpenAction(TItem dossier)
        {
            if (actionDossierDictionary.TryGetValue(dossier.Identifiant, out ActionDossier? actionDossier))
            {
                return actionDossier.OpenAction;
            }
            return CreerActions(dossier).OpenAction;
        }

        protected Action<MouseEventArgs> ObtenirAfficherEtatAction(TItem dossier)
        {
            if (actionDossierDictionary.TryGetValue(dossier.Identifiant, out ActionDossier? actionDossier))
            {
                return actionDossier.AfficherEtatAction;
            }
            return CreerActions(dossier).AfficherEtatAction;
        }

        /// <summary>
        /// Reentrancy guard: clicks that arrive while MessageClick is running are ignored. The flag
        /// is cleared even if the handler throws, so later opens still work.
        /// </summary>
        private async Task OnOpen(TItem dossier)
        {
            if (openEnCours)
            {
                return;
            }

            openEnCours = true;

            try
            {
                await MessageClick.InvokeAsync(dossier);
            }
            finally
            {
                openEnCours = false;
            }
        }

        /// <summary>
        /// Unsubscribes from viewport notifications so the service stops calling this component
        /// after it is removed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await BrowserViewportService.UnsubscribeAsync(this);
        }

        [Inject] public IBrowserViewportService BrowserViewportService { get; set; } = null!;
        /// <summary>
        /// A fresh Guid per instance lets the viewport service tell each subscribed grid apart.
        /// </summary>
        Guid IBrowserViewportObserver.Id { get; } = Guid.NewGuid();


        /// <summary>
        /// Recomputes the layout from the new window size. InvokeAsync runs StateHasChanged on the
        /// renderer's context, and ShouldRender lets it through only if the row direction actually
        /// changed.
        /// </summary>
        Task IBrowserViewportObserver.NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
        {
            isSmallerThanMd = Ui.IsSmallerThanMd(browserViewportEventArgs.BrowserWindowSize);
            rowDirection = isSmallerThanMd ? RowDirection.Vertical : RowDirection.Horizontal;
            return InvokeAsync(StateHasChanged);
        }

        private RowDirection GetRowDirection()
        {
            return rowDirection;
        }

        /// <summary>
        /// The sequence numbers are fixed constants, which lets the renderer diff each frame
        /// against the previous one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // MudHidden hides its content at MdAndUp, so this mobile label shows only below the
            // medium breakpoint.
            builder.OpenComponent<MudHidden>(0);
            builder.AddAttribute(1, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(2, "Class", "flex-grow-0");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(mobile =>
            {
                mobile.OpenComponent<LibelleDossiersSelectionnes<TItem>>(4);
                mobile.AddAttribute(5, "IsMobile", true);
                mobile.AddComponentReferenceCapture(6, valeur => composantLibelleDossiersSelectionnesMobile = (LibelleDossiersSelectionnes<TItem>)valeur);
                mobile.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", Class + " liste-dossiers ml-0 flex-grow-1");
            builder.AddAttribute(9, "style", "cursor: context-menu; overflow: auto; height: " + Height);

            builder.OpenComponent<SfGrid<TItem>>(10);
            builder.AddAttribute(11, "CssClass", "grid-no-footer flex-grow-1");
            builder.AddAttribute(12, "ID", Id);
            builder.AddAttribute(13, "AllowSelection", true);
            builder.AddAttribute(14, "AllowResizing", true);
            builder.AddAttribute(15, "Height", "100%");
            builder.AddAttribute(16, "DataSource", Page.Dossiers);
            builder.AddAttribute(17, "AllowPaging", true);
            builder.AddAttribute(18, "AllowSorting", true);
            builder.AddAttribute(19, "AllowFiltering", true);
            builder.AddAttribute(20, "AllowMultiSorting", true);
            builder.AddAttribute(21, "ShowColumnChooser", true);
            builder.AddAttribute(22, "AllowReordering", true);
            builder.AddAttribute(23, "EnablePersistence", true);
            builder.AddAttribute(24, "AllowTextWrap", true);
            builder.AddAttribute(25, "EnableHover", true);
            // On small screens a row height of -1 is passed with adaptive UI enabled; wider
            // screens use fixed 45-pixel rows.
            builder.AddAttribute(26, "RowHeight", isSmallerThanMd ? -1d : 45d);
            builder.AddAttribute(27, "EnableAdaptiveUI", isSmallerThanMd);
            builder.AddAttribute(28, "RowRenderingMode", GetRowDirection());
            builder.AddAttribute(29, "EnableStickyHeader", true);
            builder.AddAttribute(30, "ChildContent", (RenderFragment)(grille =>
            {
                grille.OpenComponent<GridEvents<TItem>>(31);
                grille.AddAttribute(32, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<TItem>>(this, OnActionBegin));
                grille.AddAttribute(33, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<TItem>>(this, OnActionComplete));
                // Created raises AppliquerLesFiltres once the grid exists; row selection and
                // deselection route to the handlers above.
                grille.AddAttribute(34, "Created", EventCallback.Factory.Create<object>(this, AppliquerLesFiltres));
                grille.AddAttribute(35, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<TItem>>(this, SelectionChanged));
                grille.AddAttribute(36, "RowDeselected", EventCallback.Factory.Create<RowDeselectEventArgs<TItem>>(this, DeselectionChanged));
                grille.CloseComponent();

                grille.OpenComponent<GridFilterSettings>(37);
                grille.AddAttribute(38, "Type", FilterType.Excel);
                grille.CloseComponent();

                grille.OpenComponent<GridPageSettings>(39);
                grille.AddAttribute(40, "PageCount", 5);
                // Pages default to 20 rows, with the pager showing 5 page numbers and sizes
                // offered from 10 to 100 in steps of 10.
                grille.AddAttribute(41, "PageSize", 20);
                grille.AddAttribute(42, "PageSizes", new int[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 });
                grille.CloseComponent();

                grille.OpenComponent<GridSelectionSettings>(43);
                grille.AddAttribute(44, "EnableToggle", true);
                // Rows are selected only through their checkbox, multiple at a time, and selection
                // is kept across grid refreshes.
                grille.AddAttribute(45, "CheckboxOnly", true);
                grille.AddAttribute(46, "PersistSelection", true);
                grille.AddAttribute(47, "Type", SelectionType.Multiple);
                grille.CloseComponent();

                grille.OpenComponent<GridSearchSettings>(48);
                grille.AddAttribute(49, "IgnoreCase", true);
                grille.AddAttribute(50, "IgnoreAccent", true);
                // Search matches any field containing the text, ignoring case and accents.
                grille.AddAttribute(51, "Operator", Operator.Contains);
                grille.CloseComponent();

                grille.OpenComponent<GridTemplates>(52);
                grille.AddAttribute(53, "EmptyRecordTemplate", (RenderFragment<EmptyRecordTemplateContext>)(context => vide =>
                {
                    // The empty message appears only once loading is over and there are no
                    // dossiers or the grid counts zero items, so nothing competes with the spinner
                    // during a load.
                    if (!Page.Chargement && (Page.Dossiers == null || DefaultGrid.TotalItemCount == 0))
                    {
                        vide.OpenElement(54, "div");
                        vide.AddAttribute(55, "class", "e-lastrowcell");
                        vide.AddAttribute(56, "style", "text-align: center; margin-top: 33vh;");
                        vide.AddContent(57, TexteTableauVide);
                        vide.CloseElement();
                    }
                }));
                grille.CloseComponent();

                grille.OpenComponent<GridColumns>(58);
                grille.AddAttribute(59, "ChildContent", (RenderFragment)(colonnes =>
                {
                    // The checkbox column bound to Selectionne appears only when Options exists
                    // and its Selection is true, and it always comes before the columns from
                    // ChildContent.
                    if (Options?.Selection ?? false)
                    {
                        colonnes.OpenComponent<GridColumn>(60);
                        colonnes.AddAttribute(61, "Type", ColumnType.CheckBox);
                        colonnes.AddAttribute(62, "TextAlign", TextAlign.Center);
                        colonnes.AddAttribute(63, "CustomAttributes", new Dictionary<string, object>() { { "class", "checkbox-header" } });
                        colonnes.AddAttribute(64, "Field", "Selectionne");
                        colonnes.AddAttribute(65, "HeaderText", "");
                        colonnes.AddAttribute(66, "AllowFiltering", false);
                        colonnes.AddAttribute(67, "AllowSorting", false);
                        colonnes.AddAttribute(68, "Width", "35");
                        colonnes.AddAttribute(69, "MinWidth", "35");
                        colonnes.CloseComponent();
                    }
                    colonnes.AddContent(70, ChildContent);
                }));
                grille.CloseComponent();

                grille.OpenComponent<SfSpinner>(71);
                grille.AddAttribute(72, "CssClass", "e-customClass");
                // The spinner follows Page.Chargement and shows the Chargement component, while
                // the style block below hides the built-in material spin.
                grille.AddAttribute(73, "Visible", Page.Chargement);
                grille.AddAttribute(74, "ChildContent", (RenderFragment)(spinner =>
                {
                    spinner.OpenComponent<Chargement>(75);
                    spinner.CloseComponent();
                }));
                grille.CloseComponent();
            }));
            // The captured grid becomes DefaultGrid, which every grid call in this class relies
            // on.
            builder.AddComponentReferenceCapture(76, valeur => DefaultGrid = (SfGrid<TItem>)valeur);
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenComponent<MudHidden>(77);
            // Hiding at SmAndDown means this desktop label shows only from the medium breakpoint
            // up, the opposite of the mobile label above.
            builder.AddAttribute(78, "Breakpoint", Breakpoint.SmAndDown);
            builder.AddAttribute(79, "ChildContent", (RenderFragment)(bureau =>
            {
                bureau.OpenComponent<LibelleDossiersSelectionnes<TItem>>(80);
                bureau.AddComponentReferenceCapture(81, valeur => composantLibelleDossiersSelectionnes = (LibelleDossiersSelectionnes<TItem>)valeur);
                bureau.CloseComponent();
            }));
            builder.CloseComponent();

            // The max-height rule lets the grid content take its natural height on very short
            // screens.
            builder.AddMarkupContent(82, @"<style>
    .row-openable {
        cursor: pointer;
    }

    .e-filtered:before {
        color: var(--mud-palette-primary) !important;
    }

    .e-pagerdropdown input[type=""text""] {
        background-color: #fff !important;
    }

    .e-filtered:before {
        color: var(--mud-palette-primary) !important;
    }

    .liste-dossiers .e-spinner-pane.e-customClass .e-spinner-inner .e-spin-material {
        display: none;
    }

    @media screen and (max-height: 500px) {
        .liste-dossiers .e-gridcontent {
            height: auto !important;
        }
    }
</style>");
        }

    }
}
