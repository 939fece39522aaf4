/*
 * Tests the dossier page as a whole: the first load, the view mode saved for each screen size, the
 * dossier number given in the address, stopping the window-size listener when the page is
 * disposed, and dashboard filters turned into a personal search. Saved options are read back
 * through OptionsServeur, which opens a new connection to the web base until the key appears. The
 * last test renders the dashboard, collects the links on its count chips, and opens the page with
 * each link's query parameters.
 */
using Authentification.Store;
using Bunit;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Partage.Composants.Champs;
using Partage.Composants.Dialog;
using Partage.Composants.TableauDeBord;
using Partage.Exemple.Modules.Dossiers;
using Partage.Exemple.Modules.TableauDeBord;
using Partage.Tests.Outils;

namespace Partage.Tests.Dossiers;

public class PageDossiersTests : ContextePageDossiers
{
    public PageDossiersTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    [Fact]
    public async Task La_page_charge_les_dossiers_de_l_organisation_dans_le_tableau_sous_la_barre_d_outils()
    {
        var page = await OuvrirPage();

        // The grid must show the loaded dossiers in the same order, include 1001, and leave out
        // 1003 for this user.
        page.WaitForAssertion(() => Assert.Equal(page.Instance.Dossiers.Select(d => d.Identifiant.ToString()), NumerosTableau(page)));
        Assert.Contains("1001", NumerosTableau(page));
        Assert.DoesNotContain("1003", NumerosTableau(page));
        Assert.NotEmpty(page.FindAll(".barre-outils .autocomplete-filtre"));
    }

    [Fact]
    public async Task La_vue_liste_choisie_est_enregistree_sur_le_socle_web_et_reprise_a_la_connexion_suivante()
    {
        // Uses a separate user, so the list mode saved here does not change the default user's
        // grid.
        var page = await OuvrirPage("cle-julien-bernard");
        Assert.True(page.Instance.ModeTableau);

        page.Find("button.bouton-vue-liste").Click();

        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".ligne-dossier")));
        // The choice is saved as the string "False" under the wide-screen key, and a second
        // opening starts in list mode.
        Assert.Equal("False", (await OptionsServeur("cle-julien-bernard", "Parapheur-ModeTableau"))["Parapheur-ModeTableau"]);
        var seconde = await OuvrirPage("cle-julien-bernard");
        Assert.False(seconde.Instance.ModeTableau);
    }

    [Fact]
    public async Task Sur_petit_ecran_la_liste_vient_par_defaut_et_le_choix_du_tableau_a_sa_propre_cle()
    {
        // A width of 800 makes the list the default view. Choosing the grid is then saved under
        // the "-lower-md" key, and the wide-screen key stays unset.
        var page = await OuvrirPage("cle-sophie-lefevre", largeur: 800);
        page.WaitForAssertion(() => Assert.False(page.Instance.ModeTableau));

        page.Find("button.bouton-vue-tableau").Click();

        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("tbody tr.e-row")));
        var options = await OptionsServeur("cle-sophie-lefevre", "Parapheur-ModeTableau-lower-md");
        Assert.Equal("True", options["Parapheur-ModeTableau-lower-md"]);
        Assert.False(options.ContainsKey("Parapheur-ModeTableau"));
    }

    [Fact]
    public async Task Un_dossier_de_l_adresse_s_ouvre_dans_le_dialog_de_visualisation()
    {
        await OuvrirPage(parametres: p => p.Add(c => c.IdentifiantDossier, 1013));

        Dialogues.WaitForAssertion(() => Assert.Equal(1013, Dialogues.FindComponent<DialogVisualisation<Dossier>>().Instance.DossierCourant.Identifiant));
        // After opening the dossier, the page calls ChangeUrl with "parapheur" as its first
        // argument.
        Assert.Equal("parapheur", JSInterop.VerifyInvoke("ChangeUrl").Arguments[0]);
    }

    [Fact]
    public async Task Un_numero_inconnu_de_l_adresse_montre_les_dossiers_sans_ouvrir_de_dialog()
    {
        // An unknown number still loads the grid and opens no dialog.
        var page = await OuvrirPage(parametres: p => p.Add(c => c.IdentifiantDossier, 9999));

        page.WaitForAssertion(() => Assert.Contains("1001", NumerosTableau(page)));
        Assert.Empty(Dialogues.FindComponents<DialogVisualisation<Dossier>>());
    }

    [Fact]
    public async Task Un_dossier_d_une_autre_organisation_connecte_l_utilisateur_a_celle_ci_avant_de_s_ouvrir()
    {
        var page = await OuvrirPage(parametres: p => p.Add(c => c.IdentifiantDossier, 1016));

        // Dossier 1016 belongs to organisation 2: the authentication state must have switched to
        // that organisation, and only its dossiers must be loaded.
        Assert.Equal(2, Services.GetRequiredService<IState<AuthentificationState>>().Value.Authentification.Organisation.Identifiant);
        Assert.All(page.Instance.Dossiers, d => Assert.Equal(2, d.IdOrganisation));
        Dialogues.WaitForAssertion(() => Assert.Equal(1016, Dialogues.FindComponent<DialogVisualisation<Dossier>>().Instance.DossierCourant.Identifiant));
    }

    [Fact]
    public async Task Un_dossier_d_une_organisation_refusee_a_l_utilisateur_laisse_la_page_s_afficher_sans_dossier()
    {
        await Connecter("cle-julien-bernard");
        // Renders by hand because OuvrirPage waits for Dossiers to be non-null; here Dossiers
        // stays null. Setting the size after the render follows the same pattern as OuvrirPage.
        var taille = JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize");
        var page = Render<PageDossiers>(p => p.Add(c => c.IdentifiantDossier, 1003));
        taille.SetResult(new BrowserWindowSize { Width = 1400, Height = 900 });

        page.WaitForState(() => !page.Instance.Chargement);
        Assert.Null(page.Instance.Dossiers);
        // The user stays on organisation 1, and no viewer opens.
        Assert.Equal(1, Services.GetRequiredService<IState<AuthentificationState>>().Value.Authentification.Organisation.Identifiant);
        Assert.Empty(Dialogues.FindComponents<DialogVisualisation<Dossier>>());
    }

    [Fact]
    public async Task La_page_quittee_ne_suit_plus_la_taille_de_la_fenetre()
    {
        await OuvrirListe();
        // The page listens to window size while it is rendered, and disposing the components must
        // remove every listener.
        Assert.NotEqual(0, AbonnesTailleFenetre());

        await DisposeComponentsAsync();

        Assert.Equal(0, AbonnesTailleFenetre());
    }

    [Fact]
    public async Task Les_filtres_du_tableau_de_bord_passent_en_recherche_personnelle_sur_les_etats_la_nature_et_la_periode()
    {
        var debut = DateTime.Today.AddDays(-60);
        // Dates are passed as yyyy-MM-dd strings, as in the address.
        var page = await OuvrirPage(parametres: p => p
            .Add(c => c.Etats, "À viser").Add(c => c.NatureSuivi, "Arrêté")
            .Add(c => c.DateDebut, debut.ToString("yyyy-MM-dd")).Add(c => c.DateFin, DateTime.Today.ToString("yyyy-MM-dd")));

        var attendus = Dossier.Exemples()
            .Where(d => d.IdOrganisation == 1 && d.EtatLibelle == "À viser" && d.Nature == "Arrêté" && d.DateCreation >= debut)
            .Select(d => d.Identifiant.ToString()).ToList();
        // Guards against an empty expectation, which would let the grid comparison pass with no
        // rows.
        Assert.NotEmpty(attendus);
        page.WaitForAssertion(() => Assert.Equal(attendus, NumerosTableau(page)));
        // Filters coming from the address select -3, the personal search.
        Assert.Equal(-3, page.FindComponent<SelectFiltre<Dossier>>().Instance.Selection.Identifiant);
    }

    [Fact]
    public async Task Chaque_ligne_et_pastille_du_tableau_de_bord_mene_a_une_page_qui_liste_son_nombre()
    {
        await Connecter("cle-camille-martin");
        var tableauDeBord = Render<TableauDeBordExemple>(p => p.Add(c => c.NomModule, "Parapheur"));
        // Waits for the four dashboard blocks before reading their chips.
        tableauDeBord.WaitForAssertion(() => Assert.Equal(4, tableauDeBord.FindAll(".dashboard-drop-zone .bloc").Count));
        // Les lignes des blocs montrent leur nombre dans une pastille, comme le bloc À traiter
        var liens = tableauDeBord.FindComponents<ChipNombreLigneBloc>().Where(c => c.Instance.Href != null)
            .Select(c => (c.Instance.Href, c.Instance.Nombre)).ToList();
        // Six chips carry a link.
        Assert.Equal(6, liens.Count);

        foreach (var (href, nombre) in liens)
        {
            // Parses the query string starting at '?' and passes its four values as page
            // parameters; each opened page must list as many rows as the chip's count.
            var adresse = System.Web.HttpUtility.ParseQueryString(href![href.IndexOf('?')..]);
            var page = await OuvrirPage(parametres: p => p.Add(c => c.Etats, adresse["Etats"]).Add(c => c.NatureSuivi, adresse["NatureSuivi"])
                .Add(c => c.DateDebut, adresse["DateDebut"]).Add(c => c.DateFin, adresse["DateFin"]));
            page.WaitForAssertion(() => Assert.Equal(nombre, NumerosTableau(page).Count));
        }
    }
}
