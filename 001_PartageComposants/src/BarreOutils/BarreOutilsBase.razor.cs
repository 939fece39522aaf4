/*
 * Renders a toolbar above a page of records: caller content, a profile selector, a debounced
 * search field and, depending on mode, table reset and column buttons plus a list/table switch.
 * Most state lives on the cascading Page: search text, advanced search and display mode. Typed
 * text reaches OnDebounceIntervalElapsed, which sends it to the table's search or to the list
 * search. Selector events either open the advanced-search dialog or apply a saved profile, and
 * both set Page.RechercheAvanceeBase and reload records via Page.ChargerDossiers. References to
 * the rendered selector and reset button are captured during rendering for later handlers.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Helpers.Modeles;
using Partage.Helpers;
using static Partage.Composants.PartageResources;
using Partage.Composants.RechercheAvancee;
using Partage.Composants.Champs;
using Partage.Composants.Tableau;

namespace Partage.Composants.BarreOutils;

public class BarreOutilsBase<TItem> : ComponentBase where TItem : IDossier
{
    [Inject]
    private Responsive Responsive { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Rendering and every handler dereference this without a null check, so the bar must sit under
    /// an ancestor that cascades a PageBase&lt;TItem&gt;.
    /// </summary>
    [CascadingParameter]
    public PageBase<TItem> Page { get; set; }

    /// <summary>
    /// When true, no SelectFiltre is rendered, so the SelectFiltre field keeps the instance created
    /// at its declaration.
    /// </summary>
    [Parameter]
    public bool MasquerFiltreProfil { get; set; }

    /// <summary>
    /// When true, the list/table switch is not rendered.
    /// </summary>
    [Parameter]
    public bool MasquerSwitchMode { get; set; }

    protected List<TItem> tousLesDossiers;

    /// <summary>
    /// Recomputed in OnInitialized and after every render. A change seen in OnAfterRender reaches
    /// SwitchVue only at the next render, because nothing there triggers one.
    /// </summary>
    public bool IsIcon { get; set; }

    /// <summary>
    /// Replaced by the rendered selector through the reference capture in RendreFiltreRecherche.
    /// The selector's handlers read this field when they fire, so they receive the captured
    /// component.
    /// </summary>
    public SelectFiltre<TItem> SelectFiltre = new SelectFiltre<TItem>();

    /// <summary>
    /// Assigned only when table mode renders the reset button, and null until then.
    /// </summary>
    public Reinitialiser<TItem> BoutonReinitialiser;

    /// <summary>
    /// Forces a re-render from outside, since the bar reads Page state at render time and is not
    /// told when it changes.
    /// </summary>
    public void Actualiser()
    {
        StateHasChanged();
    }

    public async Task OnDebounceIntervalElapsed(string recherche)
    {
        // Stored before branching so the search field shows this text on its next render in either
        // mode.
        Page.Recherche = recherche;

        // List mode goes through RechercherDansListe, and table mode hands the text to the table
        // component's own search.
        if (!Page.ModeTableau)
        {
            await RechercherDansListe(recherche);
            return;
        }
        await Page.TableauDossiers.Rechercher(recherche);

    }

    /// <summary>
    /// Searches the list view, clears selections when a term is entered, refreshes the list and, on
    /// wider screens, previews the first match.
    /// </summary>
    private async Task RechercherDansListe(string value)
    {
        // Both values are set before the null check, so they are recorded even when the list does
        // not exist yet and the search itself is skipped.
        Page.Recherche = value;

        Page.RechercheEffectuee = true;

        if (Page?.ListeBase?.ListeDossiers?.Liste == null)
            return;


        // A non-empty term unselects every selected record in Page.Dossiers. Clearing the field
        // (empty string) keeps the current selection.
        if (!string.IsNullOrEmpty(value))
        {
            var dossiersSelectionnes = Page.Dossiers.Where(d => d.Selectionne);

            foreach (var dossier in dossiersSelectionnes)
            {
                dossier.Selectionne = false;
            }
        }

        await Page.ListeBase.ListeDossiers.Liste.Rechercher(value);

        Page.ListeBase.Actualiser(actualiserDossiersVisibles: false, actualisationForcee: false);

        // Only on screens above md. FirstOrDefault yields null when nothing matches, and that null
        // is passed on to OuvrirVisualisation.
        if (!await Responsive.IsMdAndDown())
        {
            await Page.ListeBase.OuvrirVisualisation(Page.ListeBase.ListeDossiers.Liste.DossiersAffiches.FirstOrDefault());
        }


    }

    /// <summary>
    /// selectFiltre is optional. Without it, the dialog gets no preselected profile and no selector
    /// is reloaded, cancelled or updated afterwards.
    /// </summary>
    public async Task OuvrirDialogRechercheAvancee(SelectFiltre<TItem> selectFiltre = null)
    {

        var parametres = new DialogParameters<RechercheAvanceeBase<IRecherche>>
        {
            { x => x.Etat , Page.Etat},
            { x => x.Recherche , Page.ConvertDynamicRecherche()},
            { x => x.Profils , Page.Profils.Where(p=> p.Identifiant != -2).ToList()},
            { x => x.ProfilSelectionne , selectFiltre?.ProfilSelectionneAvantRecherchePerso()},
            { x => x.IdModule , Page.IdModule},
        };

        var options = new DialogOptions() { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true, BackdropClick = false };

        // On small screens the dialog opens full screen instead of at its maximum width.
        if (Ui.IsSmallerThanMd())
            options.FullScreen = true;

        var result = await Page.OuvrirDialogRechercheAvanceeModule(PartageResources.RechercheAvancee, parametres, options);

        // The dialog can return true, an IRecherche or anything else. For example, Data = true
        // reloads the selector's profiles with -1, then fails the IRecherche test below, so the
        // custom profile is also cancelled and no records are reloaded.
        if ((result.Data as bool? ?? false) && selectFiltre != null)
        {
            await selectFiltre.RechargerProfils(-1);
        }

        if (result.Data is not IRecherche parametresRecherche)
        {
            if (selectFiltre != null)
                await selectFiltre.AnnulerProfilPerso();
            return;
        }

        // For identifier -3, the search is stored on the matching entry of Page.Profils, so
        // picking that profile later through SelectProfil reapplies it.
        if (parametresRecherche.IdProfil == -3)
        {
            var profilPerso = Page.Profils.FirstOrDefault(p => p.Identifiant == -3);

            if (profilPerso != null)
            {
                profilPerso.Recherche = parametresRecherche;
            }
        }

        bool refresh = parametresRecherche?.RefreshProfils ?? result.Data as bool? ?? false;

        Page.RechercheAvanceeBase = parametresRecherche;

        if (selectFiltre != null)
            await selectFiltre.SelectionnerRechercheAvancee(parametresRecherche.IdProfil, refresh);

        // Cleared once it has been passed to the selector. The same object stays referenced by
        // Page.RechercheAvanceeBase and, for -3, by the custom profile.
        parametresRecherche.RefreshProfils = false;

        // The reload of profiles loads no records, so they are loaded here in every case.
        await Page.ChargerDossiers();
    }

    /// <summary>
    /// Applies a saved profile: it syncs the selector without reloading its profiles, makes the
    /// profile's stored search current and reloads records.
    /// </summary>
    public async Task SelectProfil(ProfilRecherche profil, SelectFiltre<TItem> selectFiltre = null)
    {
        if (selectFiltre != null)
            await selectFiltre.SelectionnerRechercheAvancee(profil.Identifiant, false);

        Page.RechercheAvanceeBase = profil.Recherche;

        await Page.ChargerDossiers();
    }


    /// <summary>
    /// Computed before the first render so the switch starts in the matching form.
    /// </summary>
    protected override void OnInitialized()
    {
        IsIcon = Ui.IsSmallerThanMd();
        base.OnInitialized();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        IsIcon = Ui.IsSmallerThanMd();
        base.OnAfterRender(firstRender);
    }

    /// <summary>
    /// Sequence numbers are literals so Blazor's diff can pair frames across renders. Each must
    /// stay unique and unchanged within its fragment, or frames get rebuilt instead of updated.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Class", "flex-grow-0");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grille =>
        {
            grille.OpenComponent<MudItem>(3);
            grille.AddComponentParameter(4, "xs", 12);
            grille.AddComponentParameter(5, "Class", "d-flex mb-3 barre-outils");
            grille.AddAttribute(6, "ChildContent", (RenderFragment)RendreBarre);
            grille.CloseComponent();
        }));
        builder.CloseComponent();
        // Emitted on every render after the grid. Below 1280 px the search container gets order 99
        // and full width, which drops it after the other items on the wrapping bar.
        builder.AddMarkupContent(38, """
            <style>
                .autocomplete-filtre-container {
                    min-width: 100px;
                    flex-grow: 1 !important;
                    width: min-content !important;
                }

                .autocomplete-filtre .mud-input {
                    background-color: var(--mud-palette-appbar-background);
                }

                .container-barre-outils-select-filtre {
                    flex: 1 !important;
                    height: fit-content !important;
                    width: min-content !important;
                }

                .container-barre-outils-recherche {
                    flex: 1 !important;
                    height: fit-content !important;
                    width: min-content !important;
                }

                .container-filtre-recherche {
                    min-width: 200px;
                    flex: 1;
                }

                @media screen and (max-width: 1280px) {
                    .container-filtre-recherche {
                        order: 99;
                        width: 100%;
                        min-width: 300px;
                    }
                }

                .barre-outils {
                    justify-content: space-between;
                    flex-wrap: wrap;
                }
            </style>
            """);
    }

    private void RendreBarre(RenderTreeBuilder barre)
    {
        // Caller content comes first, then the filter and search, then the table buttons and the
        // switch.
        barre.AddContent(7, ChildContent);

        barre.OpenComponent<MudItem>(9);
        barre.AddComponentParameter(10, "Class", "container-filtre-recherche d-flex");
        barre.AddAttribute(11, "ChildContent", (RenderFragment)RendreFiltreRecherche);
        barre.CloseComponent();

        // Reset and column buttons exist only in table mode. DefaultGrid and Id are passed as null
        // when the table is not set.
        if (Page.ModeTableau)
        {
            barre.OpenComponent<Reinitialiser<TItem>>(26);
            barre.AddComponentParameter(27, "DefaultGrid", Page?.TableauDossiers?.DefaultGrid);
            barre.AddComponentParameter(28, "IdTableau", Page?.TableauDossiers?.Id);
            barre.AddComponentReferenceCapture(29, valeur => BoutonReinitialiser = (Reinitialiser<TItem>)valeur);
            barre.CloseComponent();

            barre.OpenComponent<SelectionColonnes<TItem>>(31);
            barre.AddComponentParameter(32, "DefaultGrid", Page?.TableauDossiers?.DefaultGrid);
            barre.CloseComponent();
        }

        if (!MasquerSwitchMode)
        {
            barre.OpenComponent<SwitchVue>(33);
            barre.AddComponentParameter(34, "ModeTableau", Page.ModeTableau);
            // The switch passes the chosen mode to Page.ChangerAffichage. This component is the
            // callback receiver, so it re-renders afterwards.
            barre.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<bool>(this, modeTableau => Page.ChangerAffichage(modeTableau)));
            barre.AddComponentParameter(36, "IsIcon", IsIcon);
            barre.CloseComponent();
        }
    }

    private void RendreFiltreRecherche(RenderTreeBuilder conteneur)
    {
        if (!MasquerFiltreProfil)
        {
            conteneur.OpenComponent<MudItem>(12);
            conteneur.AddComponentParameter(13, "Class", "container-barre-outils-select-filtre d-flex");
            conteneur.AddAttribute(14, "ChildContent", (RenderFragment)(filtre =>
            {
                filtre.OpenComponent<SelectFiltre<TItem>>(15);
                filtre.AddComponentParameter(16, "Page", Page);
                // Reads the SelectFiltre field at click time, so the handler receives the captured
                // selector.
                filtre.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => OuvrirDialogRechercheAvancee(SelectFiltre)));
                filtre.AddComponentParameter(18, "OnSelectProfil", EventCallback.Factory.Create<ProfilRecherche>(this, p => SelectProfil(p, SelectFiltre)));
                filtre.AddComponentReferenceCapture(19, valeur => SelectFiltre = (SelectFiltre<TItem>)valeur);
                filtre.CloseComponent();
            }));
            conteneur.CloseComponent();
        }

        conteneur.OpenComponent<MudItem>(20);
        conteneur.AddComponentParameter(21, "Class", "container-barre-outils-recherche d-flex");
        conteneur.AddAttribute(22, "ChildContent", (RenderFragment)(recherche =>
        {
            recherche.OpenComponent<BarreOutilsRecherche>(23);
            // Fed from Page.Recherche, which OnDebounceIntervalElapsed updates, so the field keeps
            // the last search across re-renders.
            recherche.AddComponentParameter(24, "Recherche", Page.Recherche);
            recherche.AddComponentParameter(25, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, OnDebounceIntervalElapsed));
            recherche.CloseComponent();
        }));
        conteneur.CloseComponent();
    }
}
