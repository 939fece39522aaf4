/*
 * Tests the toolbar of the dossier page prepared by ContextePageDossiers: the profile filter, the
 * advanced search dialog and its profile management, the free-text search and the sign action.
 * Each test opens the page through OuvrirPage and sets the filter with ChoisirFiltre. It then
 * works inside the dialogs held by Dialogues, where index 0 is the advanced search and index 1 is
 * a nested name prompt or confirmation stacked above it. Saved profiles are checked on the web
 * base through ProfilsServeur, which polls until the expected state appears, because the dialogs
 * do not wait for their saves to finish.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Partage.Composants;
using Partage.Composants.Champs;
using Partage.Exemple.Modules.Dossiers;
using Newtonsoft.Json.Linq;
using Partage.Helpers.Modeles;
using Partage.Tests.Outils;

namespace Partage.Tests.Dossiers;

public class BarreOutilsTests : ContextePageDossiers
{
    public BarreOutilsTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Waits for the criteria block before looking up the component, so a call made right after
    /// choosing filter entry -2 does not fail on a dialog that has not rendered yet.
    /// </summary>
    private IRenderedComponent<RechercheAvanceeDossiers> RechercheAvancee()
    {
        Dialogues.WaitForElement(".criteres-recherche");
        return Dialogues.FindComponent<RechercheAvanceeDossiers>();
    }

    /// <summary>
    /// Clicks the first button whose text contains the given text, inside the open dialog at that
    /// index; index 1 is the nested dialog above the advanced search. First throws if no button
    /// matches.
    /// </summary>
    private void Cliquer(string texte, int dialog = 0) =>
        Dialogues.FindAll(".mud-dialog")[dialog].QuerySelectorAll("button").First(b => b.TextContent.Contains(texte)).Click();

    /// <summary>
    /// Crée dans la recherche avancée ouverte un profil du nom donné, qui devient le profil choisi
    /// </summary>
    private void CreerProfil(string nom)
    {
        Dialogues.Find("#btn-profil-nouveau").Click();
        // The name prompt opens as a second dialog, so the check waits for two dialogs before
        // typing; otherwise the input lookup could reach a dialog that is not there yet.
        Dialogues.WaitForAssertion(() => Assert.Equal(2, Dialogues.FindAll(".mud-dialog").Count));
        Dialogues.FindAll(".mud-dialog")[1].QuerySelector("input")!.Input(nom);
        Cliquer("Valider", 1);
        // The new profile is selected only after the prompt's validation has been handled, so the
        // check is retried rather than made once.
        Dialogues.WaitForAssertion(() => Assert.Equal(nom, RechercheAvancee().Instance.ProfilSelectionne.Libelle));
    }

    [Fact]
    public async Task Le_filtre_charge_les_dossiers_du_profil_choisi_et_son_entree_moins_2_ouvre_la_recherche_avancee()
    {
        var page = await OuvrirPage();

        await ChoisirFiltre(page, 1);

        // Profile 1 is expected to load exactly the urgent example dossiers of organisation 1: the
        // grid's row count is compared to that count, then every loaded dossier is checked as
        // urgent.
        page.WaitForAssertion(() => Assert.Equal(Dossier.Exemples().Count(d => d.Urgent && d.IdOrganisation == 1), NumerosTableau(page).Count));
        Assert.All(page.Instance.Dossiers, d => Assert.True(d.Urgent));

        await ChoisirFiltre(page, -2);

        // Opening the advanced search through entry -2 presets it on the profile chosen just
        // before, here 1.
        Assert.Equal(1, RechercheAvancee().Instance.ProfilSelectionne.Identifiant);
    }

    [Fact]
    public async Task La_recherche_avancee_suit_le_profil_choisi_et_sa_recherche_modifiee_recharge_la_page_en_recherche_personnelle()
    {
        var page = await OuvrirPage();
        await ChoisirFiltre(page, -2);
        var recherche = RechercheAvancee();

        var urgents = recherche.Instance.Profils.Single(p => p.Identifiant == 1);
        // Raises SelectedValuesChanged on the renderer's dispatcher with the single profile, as
        // the dropdown would, without opening its popover.
        await recherche.InvokeAsync(() => recherche.FindComponent<MudSelect<ProfilRecherche>>().Instance.SelectedValuesChanged.InvokeAsync([urgents]));
        // The search model is cast to RechercheDossiers to read the urgent criterion copied from
        // the chosen profile.
        Assert.True(((RechercheDossiers)recherche.Instance.Recherche).Urgent);
        Dialogues.Find("#critere-objet").Input("Délibération");
        Cliquer("Rechercher");

        // Once the profile's criteria are changed and searched, the filter shows -3, the personal
        // search, instead of profile 1.
        page.WaitForAssertion(() => Assert.Equal(-3, page.FindComponent<SelectFiltre<Dossier>>().Instance.Selection.Identifiant));
        page.WaitForAssertion(() => Assert.NotEmpty(page.Instance.Dossiers));
        // Both criteria must apply together: urgent from the profile, and the typed object matched
        // as the start of the label.
        Assert.All(page.Instance.Dossiers, d => Assert.True(d.Urgent && d.Libelle.StartsWith("Délibération")));
        Assert.Equal(page.Instance.Dossiers.Count, NumerosTableau(page).Count);
    }

    [Fact]
    public async Task La_recherche_avancee_cree_enregistre_renomme_et_supprime_un_profil_sur_le_socle_web()
    {
        var page = await OuvrirPage();
        await ChoisirFiltre(page, -2);
        RechercheAvancee();

        CreerProfil("Mes arrêtés");
        // Polls until a profile with this label exists. Assert.Single then checks there is exactly
        // one and returns it, and its identifier tracks the profile through the rename and the
        // deletion, because the label changes.
        var profil = Assert.Single(await ProfilsServeur(l => l.Any(p => (string?)p["libelle"] == "Mes arrêtés")), p => (string?)p["libelle"] == "Mes arrêtés");
        bool EstLeProfil(JToken p) => p["identifiant"]!.Equals(profil["identifiant"]);

        Dialogues.Find("#critere-objet").Input("Arrêté");
        Dialogues.Find("#btn-profil-sauvegarder").Click();
        // Reads the "Objet" key of this profile's saved search; the result is null when the saved
        // search is not a JSON object.
        string? Objet(List<JToken> profils) => (string?)(profils.Single(EstLeProfil)["recherche"] as JObject)?["Objet"];
        Assert.Equal("Arrêté", Objet(await ProfilsServeur(l => Objet(l) == "Arrêté")));

        Dialogues.Find("#btn-profil-renommer").Click();
        Dialogues.WaitForAssertion(() => Assert.Equal(2, Dialogues.FindAll(".mud-dialog").Count));
        Dialogues.FindAll(".mud-dialog")[1].QuerySelector("input")!.Input("Arrêtés");
        Cliquer("Valider", 1);
        // The rename goes through the same nested prompt as creation, and the poll waits until the
        // server returns the new label for the same identifier.
        Assert.Equal("Arrêtés", (string?)(await ProfilsServeur(l => (string?)l.Single(EstLeProfil)["libelle"] == "Arrêtés")).Single(EstLeProfil)["libelle"]);

        Dialogues.Find("#btn-profil-supprimer").Click();
        Dialogues.WaitForAssertion(() => Assert.Equal(2, Dialogues.FindAll(".mud-dialog").Count));
        // The deletion asks for confirmation in a nested dialog; only "Oui" lets the poll below
        // find the profile gone.
        Cliquer("Oui", 1);
        Assert.DoesNotContain(await ProfilsServeur(l => !l.Any(EstLeProfil)), EstLeProfil);
    }

    [Fact]
    public async Task Une_recherche_apres_la_creation_d_un_profil_non_enregistre_charge_la_recherche_personnelle()
    {
        var page = await OuvrirPage();
        await ChoisirFiltre(page, -2);
        CreerProfil("Stade");

        Dialogues.Find("#critere-objet").Input("stade");
        Cliquer("Rechercher");
        // Searching on a freshly created profile whose criteria have changed raises a second
        // dialog; answering "Non" goes on with the search without saving it.
        Dialogues.WaitForAssertion(() => Assert.Equal(2, Dialogues.FindAll(".mud-dialog").Count));
        Cliquer("Non", 1);

        // Expected rows are the organisation 1 examples whose label contains the lowercase
        // "stade", kept in example order, because the comparison below is ordered.
        var attendus = Dossier.Exemples().Where(d => d.IdOrganisation == 1 && d.Libelle.Contains("stade")).Select(d => d.Identifiant.ToString());
        page.WaitForAssertion(() => Assert.Equal(attendus, NumerosTableau(page)));
        Assert.Equal(-3, page.FindComponent<SelectFiltre<Dossier>>().Instance.Selection.Identifiant);
    }

    [Fact]
    public async Task Annuler_apres_la_creation_d_un_profil_garde_le_profil_choisi_et_ses_dossiers()
    {
        var page = await OuvrirPage();
        // Profile 1 is chosen first so that cancelling has a previous choice to return to.
        await ChoisirFiltre(page, 1);
        await ChoisirFiltre(page, -2);
        CreerProfil("Brouillon");

        Cliquer("Annuler");

        page.WaitForAssertion(() => Assert.Contains(page.Instance.Profils, p => p.Libelle == "Brouillon"));
        page.WaitForAssertion(() => Assert.Equal(1, page.FindComponent<SelectFiltre<Dossier>>().Instance.Selection.Identifiant));
        // Waits for loading to end, so the urgent check runs on the reloaded dossiers and not on a
        // list still being replaced.
        page.WaitForState(() => !page.Instance.Chargement);
        Assert.All(page.Instance.Dossiers, d => Assert.True(d.Urgent));
    }

    [Fact]
    public async Task La_recherche_libre_filtre_le_tableau_puis_la_liste_apres_la_saisie()
    {
        // Un autre utilisateur, qui garde la vue liste sans la donner aux autres tests
        var page = await OuvrirPage("cle-julien-bernard");

        page.Find(".barre-outils-recherche input").Input("jardins");

        // The typed text narrows the grid to a single dossier. Switching to the list then keeps
        // that text, which is why exactly one list line is expected.
        page.WaitForAssertion(() => Assert.Equal(["1022"], NumerosTableau(page)));
        page.Find("button.bouton-vue-liste").Click();
        page.WaitForAssertion(() => Assert.Single(page.FindAll(".ligne-dossier")));
        page.Find(".barre-outils-recherche input").Input("arrete");
        page.WaitForAssertion(() => Assert.Equal(["dossier-1010", "dossier-1025"], page.FindAll(".ligne-dossier").Select(l => l.Id)));
    }

    [Fact]
    public async Task L_action_refuse_sans_dossier_selectionne_puis_demande_confirmation_signe_et_recharge_la_page()
    {
        var page = await OuvrirPage();
        var snackbar = Services.GetRequiredService<ISnackbar>();

        page.Find("#bouton-signer").Click();
        // Without a selection, the action shows only a snackbar carrying the "no dossier selected"
        // resource and opens no dialog.
        page.WaitForAssertion(() => Assert.Equal(PartageResources.AucunDossierSelectionne, Assert.Single(snackbar.ShownSnackbars).Message));
        Assert.Empty(Dialogues.FindAll(".mud-dialog"));

        // Keeps the loaded list. The page replaces the list after signing, so NotSame detects the
        // reload, while the kept objects show the state given by the signature.
        var chargement = page.Instance.Dossiers;
        // Checks the boxes at index 0 and 2, which are expected to be dossiers 0 and 2 of the kept
        // list, as the state check below relies on.
        page.FindAll("input.e-checkselect")[0].Change(true);
        page.FindAll("input.e-checkselect")[2].Change(true);
        page.Find("#bouton-signer").Click();
        Dialogues.WaitForAssertion(() => Assert.Contains("signer ces 2 dossiers", Dialogues.Find(".mud-dialog").TextContent));
        Cliquer("Oui");

        page.WaitForAssertion(() => Assert.NotSame(chargement, page.Instance.Dossiers));
        // Both signed dossiers end in state 4.
        Assert.Equal([4, 4], new[] { chargement[0].Etat, chargement[2].Etat });
        Assert.Equal("2 dossier(s) signé(s)", snackbar.ShownSnackbars.Last().Message);
        var signes = new[] { chargement[0], chargement[2] }.Select(d => d.Identifiant.ToString()).ToList();
        // Rows are matched on their second cell, the number column, and each signed row must show
        // "Signé" after the reload.
        page.WaitForAssertion(() => Assert.All(page.FindAll("tbody tr.e-row").Where(l => signes.Contains(l.Children[1].TextContent.Trim())),
            l => Assert.Contains("Signé", l.TextContent)));
    }
}
