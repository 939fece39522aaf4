/*
 * Drives the example dashboard through bUnit for a signed-in user and checks several behaviours:
 * block counts, swapping blocks by drag and drop, the date filter kept in local storage, chart
 * display driven by a user option, and the actions of the count chips. Layout and option changes
 * are read back by opening a fresh session on the SocleWeb fixture, because the save runs without
 * being awaited. The expected counts come from the fixture data of each user, and each user is
 * identified by an API key.
 */
using Authentification.Store;
using Bunit;
using Fluxor;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Partage.Composants;
using Partage.Composants.Champs;
using Partage.Composants.Modeles;
using Partage.Composants.TableauDeBord;
using Partage.Tests.Outils;

namespace Partage.Tests.TableauDeBord;

public class TableauDeBordTests : ContexteTableauDeBord
{
    public TableauDeBordTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    [Fact]
    public async Task Les_blocs_comptent_les_dossiers_des_7_derniers_jours_sur_deux_lignes_de_zones()
    {
        var cut = await Afficher("cle-camille-martin");

        Assert.Equal(["Dossiers par état", "Dossiers par nature", "Urgence", "À traiter"], Titres(cut));
        Assert.Equal(2, cut.FindAll(".line-1 .dashboard-drop-zone").Count);
        Assert.Equal(2, cut.FindAll(".line-2 .dashboard-drop-zone").Count);
        // With no kept filter, only the last 7 days are counted, so the Signé and Refusé lines
        // that appear under a 14-day filter for this user are absent.
        Assert.Equal("Dossiers par état À signer 2 À viser 2", Texte(cut, "Dossiers par état"));
        Assert.Equal("Urgence Urgents 2 Non urgents 2", Texte(cut, "Urgence"));

        // Quitté, le tableau de bord ne suit plus la taille de la fenêtre
        await DisposeComponentsAsync();
        // Disposing the components must also drop their window-size subscriptions, so a count
        // above zero means the dashboard is still listening.
        Assert.Equal(0, AbonnesTailleFenetre());
    }

    [Fact]
    public async Task Glisser_un_bloc_sur_une_zone_occupee_echange_les_blocs_et_la_disposition_revient_du_socle_web()
    {
        var cut = await Afficher("cle-sophie-lefevre");

        // The drag starts from the item in the first zone and ends with a drop on the occupied
        // third zone, so those two blocks swap while the second and fourth blocks stay in place.
        cut.FindAll(".dashboard-drop-zone")[0].QuerySelector(".mud-drop-item")!.TriggerEvent("ondragstart", new DragEventArgs());
        cut.FindAll(".dashboard-drop-zone")[2].TriggerEvent("ondrop", new DragEventArgs());

        cut.WaitForAssertion(() => Assert.Equal(["Urgence", "Dossiers par nature", "Dossiers par état", "À traiter"], Titres(cut)));
        // The saved value is a four-item tuple of zone names in which the first and third entries
        // are swapped to match the exchange, and OptionDuSocleWeb polls new sessions until the
        // value appears.
        Assert.Equal("""{"Item1":"DropZone3","Item2":"DropZone2","Item3":"DropZone1","Item4":"DropZone4"}""",
            await OptionDuSocleWeb("cle-sophie-lefevre", "ParapheurDispositionTableauDeBord"));

        // Une nouvelle session reprend la disposition enregistrée
        var suivant = await Afficher("cle-sophie-lefevre");
        // A second render for the same user starts from the stored layout, not from the default
        // order.
        Assert.Equal(["Urgence", "Dossiers par nature", "Dossiers par état", "À traiter"], Titres(suivant));
    }

    [Fact]
    public async Task Le_filtre_garde_pour_le_module_est_repris_puis_change_et_garde_a_la_recherche()
    {
        // The kept filter is read as 14 days, as the Jours unit checked below shows, and the wider
        // range brings in the signed and refused folders.
        var cut = await Afficher("cle-camille-martin", """{"Code":0,"Duree":14,"Type":1}""");
        Assert.Equal("Dossiers par état À signer 2 À viser 2 Signé 1 Refusé 1", Texte(cut, "Dossiers par état"));

        var temporalite = cut.FindComponents<MudSelect<string>>().Single(s => s.Instance.Label == "Temporalité");
        Assert.Equal("Jours", temporalite.Instance.Value);
        // Switching the unit to Semaines with a duration of 1, then clicking search, narrows the
        // range back to 7 days.
        await cut.InvokeAsync(() => temporalite.Instance.ValueChanged.InvokeAsync("Semaines"));
        cut.FindComponent<MudNumericField<int?>>().Find("input").Change("1");
        cut.Find(".icon-recherche-date").Click();

        cut.WaitForAssertion(() => Assert.Equal("Dossiers par état À signer 2 À viser 2", Texte(cut, "Dossiers par état")));
        // The whole configuration is written to local storage, with null bounds because no period
        // was chosen, and Type 2 matches the Semaines unit.
        Assert.Equal("""{"Code":0,"DateDebut":null,"DateFin":null,"Duree":1,"Type":2}""", DernierFiltreGarde());
        // The numeric field's label follows the new duration and unit.
        Assert.Equal("Durée : les 1 dernières semaines", cut.FindComponent<MudNumericField<int?>>().Instance.Label);
    }

    [Fact]
    public async Task Le_filtre_de_dates_previent_de_son_changement_une_fois_sa_configuration_completee()
    {
        // The configuration starts as a period with no duration and no unit, and OnChange records
        // the values they hold at the moment it fires.
        var configuration = new RechercheConfigurationDate { Code = CodeDate.Periode, Duree = null, Type = null };
        (int?, TypeDateDynamique?) vu = default;
        var cut = Render<RechercheDateDynamique>(p => p.Add(c => c.ConfigDate, configuration)
            .Add(c => c.OnChange, () => vu = (configuration.Duree, configuration.Type)));

        await cut.InvokeAsync(() => cut.FindComponent<MudSelect<string>>().Instance.ValueChanged.InvokeAsync(PartageResources.Dynamique));

        // Switching to dynamic mode fills in a duration of one day before OnChange runs, so the
        // callback sees the completed values.
        Assert.Equal((1, TypeDateDynamique.Jours), vu);
    }

    [Fact]
    public async Task Une_periode_sans_dossier_vide_chaque_bloc_et_se_garde_avec_ses_dates()
    {
        var cut = await Afficher("cle-camille-martin");

        var configuration = cut.FindComponents<MudSelect<string>>().Single(s => s.Instance.Label == "Configuration de la recherche");
        // Choosing Période brings up the date range picker, and the test expects January 2020 to
        // hold no folders for this user.
        await cut.InvokeAsync(() => configuration.Instance.ValueChanged.InvokeAsync("Période"));
        var calendrier = cut.FindComponent<MudDateRangePicker>();
        await cut.InvokeAsync(() => calendrier.Instance.DateRangeChanged.InvokeAsync(new DateRange(new DateTime(2020, 1, 1), new DateTime(2020, 1, 31))));
        cut.Find(".icon-recherche-date").Click();

        cut.WaitForAssertion(() => Assert.Equal("À traiter Aucun dossier", Texte(cut, "À traiter")));
        Assert.Equal("Dossiers par état Aucun dossier", Texte(cut, "Dossiers par état"));
        // Code 1 is the period mode here, and the default Duree 7 and Type 1 are stored alongside
        // the chosen dates.
        Assert.Equal("""{"Code":1,"DateDebut":"2020-01-01T00:00:00","DateFin":"2020-01-31T00:00:00","Duree":7,"Type":1}""", DernierFiltreGarde());
    }

    [Fact]
    public async Task Une_periode_laissee_par_defaut_va_de_minuit_a_maintenant()
    {
        var cut = await Afficher("cle-camille-martin");

        var configuration = cut.FindComponents<MudSelect<string>>().Single(s => s.Instance.Label == "Configuration de la recherche");
        await cut.InvokeAsync(() => configuration.Instance.ValueChanged.InvokeAsync("Période"));
        cut.Find(".icon-recherche-date").Click();

        // Read once so that the expected prefix uses today's date: the start is matched with its
        // time and offset, while the end is matched only on its date because its time is the
        // moment of the search.
        var aujourdhui = DateTime.Today;
        cut.WaitForAssertion(() => Assert.StartsWith($$"""{"Code":1,"DateDebut":"{{aujourdhui:yyyy-MM-ddTHH:mm:sszzz}}","DateFin":"{{aujourdhui:yyyy-MM-dd}}T""", DernierFiltreGarde()));
    }

    [Fact]
    public async Task Un_bloc_s_affiche_en_diagramme_selon_l_option_de_l_utilisateur_avec_le_libelle_du_module()
    {
        // A separate session for the same user stores the chart option first, so the render below
        // reads it at sign-in.
        var autreSession = await SocleWeb.Connecter("cle-julien-bernard");
        var etat = autreSession.GetRequiredService<IState<AuthentificationState>>().Value;
        // DiagrammeCirculaire switches the nature block to a chart, and the block still shows the
        // module's own title instead of the stored Libelle.
        etat.Authentification.ModifierOption("ParapheurNaturesOptionsTableauDeBord", """{"Libelle":"Ancien libellé","DiagrammeCirculaire":true}""");
        // This save is awaited and must report success, unlike the save triggered by the
        // dashboard.
        Assert.True(await global::Authentification.Modeles.Authentification.EnregistrerOptions(etat, SocleWeb.CreerClient()));

        var cut = await Afficher("cle-julien-bernard");

        var nature = cut.FindComponents<Bloc>().Single(b => b.Instance.Titre == "Dossiers par nature");
        var diagramme = nature.FindComponent<Diagramme>().Instance;
        // Each chart label joins a nature with its count, and the data carry the same counts as
        // doubles.
        Assert.Equal(["Délibération : 2", "Arrêté : 2"], diagramme.InputLabels);
        Assert.Equal([2d, 2d], diagramme.InputData);
        // In chart mode the block renders no lines, while the état block, which has no such
        // option, renders no chart.
        Assert.Empty(nature.FindComponents<LigneBloc>());
        Assert.Empty(cut.FindComponents<Bloc>().Single(b => b.Instance.Titre == "Dossiers par état").FindComponents<Diagramme>());
    }

    [Fact]
    public async Task Une_pastille_de_nombre_mene_a_son_lien_ou_appelle_son_action()
    {
        var cut = await Afficher("cle-camille-martin");
        var pastilles = cut.FindComponents<Bloc>().Single(b => b.Instance.Titre == "À traiter").FindComponents<ChipNombreLigneBloc>();

        // The second chip links to the folder list filtered on the URL-encoded À signer state over
        // the last 7 days, with dates in yyyy-MM-dd form.
        Assert.Equal($"dossiers?Etats=%C3%80%20signer&DateDebut={DateTime.Today.AddDays(-7):yyyy-MM-dd}&DateFin={DateTime.Today:yyyy-MM-dd}",
            pastilles[1].Find("a").GetAttribute("href"));
        // Clicking the first chip runs its action, which shows a snackbar message instead of
        // navigating.
        pastilles[0].Find(".mud-link").Click();

        Assert.Equal("2 dossier(s) urgent(s) à signer", Services.GetRequiredService<ISnackbar>().ShownSnackbars.Single().Message);
    }
}
