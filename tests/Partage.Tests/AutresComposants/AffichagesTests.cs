/*
 * Renders shared display components with bUnit, through the ContexteComposants base that is built
 * from the SocleWebFixture, and checks their markup. The PDF test waits for the viewer's
 * asynchronous load event. The other tests check the text, classes and styles that follow from
 * parameters, including a re-render after an item of a list parameter is changed in place.
 */
using Bunit;
using MudBlazor;
using Partage.Composants;
using Partage.Composants.Champs;
using Partage.Tests.Outils;
using Syncfusion.Blazor.PdfViewer;

namespace Partage.Tests.AutresComposants;

public class AffichagesTests : ContexteComposants
{
    /// <summary>
    /// The fixture goes to the base class, which exposes it as SocleWeb; the PDF test compares the
    /// viewer's ServiceUrl with its Url.
    /// </summary>
    public AffichagesTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    [Fact]
    public void ApercuPdfMobile_cede_la_place_au_document_une_fois_charge()
    {
        // WaitForAssertion retries until no Chargement is left, because the viewer reports its
        // loaded document only after its first render, not during Render.
        var cut = Render<ApercuPdfMobile>(p => p.Add(c => c.IdentifiantPdf, 1001));

        // La visionneuse signale le document chargé après son premier affichage
        cut.WaitForAssertion(() => Assert.Empty(cut.FindComponents<Chargement>()));
        // Order matters: once the document is loaded, the first grid item is collapsed to zero
        // height and the second fills the whole height.
        Assert.Equal(["height:0", "height:100%"], cut.FindAll(".mud-grid-item").Select(e => e.GetAttribute("style")));
        var visionneuse = cut.FindComponent<SfPdfViewer>().Instance;
        // The numeric IdentifiantPdf 1001 reaches the viewer as the text "1001".
        Assert.Equal("1001", visionneuse.DocumentPath);
        Assert.Equal(SocleWeb.Url + "api/PdfViewer", visionneuse.ServiceUrl);
    }

    [Fact]
    public void AucunDossier_adapte_son_texte_a_l_etat_100_et_a_la_recherche()
    {
        // Each call renders a new AucunDossier and reads its first .mud-typography text, so the
        // cases below do not affect one another.
        string Texte(int etat, bool recherche = false) => Render<AucunDossier>(p => p
            .Add(c => c.Etat, etat).Add(c => c.RechercheEffectuee, recherche)).Find(".mud-typography").TextContent;

        // Etat 0 with a search and Etat 2 without one give the same text, so the search changes
        // the text only when Etat is 100.
        Assert.Equal("Aucun dossier sélectionné", Texte(0, true));
        Assert.Equal("Aucun dossier sélectionné", Texte(2));
        Assert.Equal("Veuillez effectuer une recherche pour afficher les dossiers.", Texte(100));
        Assert.Equal("Aucun dossier ne correspond à votre recherche.", Texte(100, true));
    }

    [Fact]
    public void Chargement_et_EnsembleVide_ont_un_texte_par_defaut_que_le_parametre_remplace()
    {
        Assert.Equal("Chargement en cours…", Render<Chargement>().Find(".chargement-texte").TextContent);
        var chargement = Render<Chargement>(p => p.Add(c => c.Texte, "Import…").Add(c => c.Height, "300px"));
        Assert.Equal("Import…", chargement.Find(".chargement-texte").TextContent);
        // Height ends up in the component's style element, not as an attribute.
        Assert.Contains("height: 300px;", chargement.Find("style").TextContent);

        var vide = Render<EnsembleVide>();
        Assert.Equal("Aucun dossier", vide.Find(".flex-grow-0").TextContent.Trim());
        // This path fragment belongs to the default icon; it must be gone once Icon is replaced.
        Assert.Contains("M20 6h-8l-2-2H4", vide.Find("svg.empty-icon").InnerHtml);
        vide = Render<EnsembleVide>(p => p.Add(c => c.Texte, "Aucune annexe").Add(c => c.Icon, Icons.Material.Filled.AttachFile));
        Assert.Equal("Aucune annexe", vide.Find(".flex-grow-0").TextContent.Trim());
        Assert.DoesNotContain("M20 6h-8l-2-2H4", vide.Find("svg.empty-icon").InnerHtml);
    }

    [Fact]
    public void Le_texte_surligne_et_la_puce_d_etat_s_expliquent_en_infobulle()
    {
        var surligne = Render<HighlightedAndTooltip>(p => p.Add(c => c.Texte, "Budget primitif").Add(c => c.HighlightedText, "primitif"));
        Assert.Equal("primitif", surligne.Find("mark").TextContent);
        // The tooltip's content fragment is rendered on its own. With the mark tags removed it
        // must give back the whole text, and the same word must still be marked.
        var infobulle = Render(surligne.FindComponent<MudTooltip>().Instance.TooltipContent);
        Assert.Equal("Budget primitif", infobulle.Markup.Replace("<mark>", "").Replace("</mark>", "").Trim());
        Assert.Equal("primitif", infobulle.Find("mark").TextContent);

        var puce = Render<MudChipDossierEtat>(p => p
            .Add(c => c.EtatLibelle, "À signer")
            .Add(c => c.EtatLibelleTooltip, "Le dossier attend la signature du maire")
            .Add(c => c.Couleur, Color.Warning));
        var chip = puce.Find(".mud-chip");
        Assert.Equal("À signer", chip.TextContent.Trim());
        Assert.Equal("status", chip.GetAttribute("role"));
        Assert.Contains("mud-chip-color-warning", chip.ClassName);
        Assert.Equal("Le dossier attend la signature du maire", puce.FindComponent<MudTooltip>().Instance.Text);
    }

    [Fact]
    public void ProgressionEtape_arrete_l_attente_d_une_etape_quand_sa_gravite_est_connue()
    {
        // The first step is Info with true and the second is Error with false plus Details. Only
        // the first is expected to show a spinner.
        var etapes = new List<ProgressionEtape.Etape>
        {
            new("Import des dossiers", Severity.Info, true),
            new("Contrôle", Severity.Error, false) { Details = "Signature invalide" }
        };
        var cut = Render<ProgressionEtape>(p => p.Add(c => c.Etapes, etapes));

        Assert.Single(cut.FindAll(".etape .mud-progress-circular"));
        // The second step shows its Details where the first shows its title.
        Assert.Equal(["Import des dossiers", "Signature invalide"], cut.FindAll(".etape .mt-auto").Select(e => e.TextContent.Trim()));
        Assert.Contains("mud-alert-text-error", cut.FindAll(".etape-import")[1].ClassName);

        // The Etape is changed in place and Render() is called again with the same list, so the
        // component must read Severite on each render. Success with true then shows no spinner.
        etapes[0].Severite = Severity.Success;
        cut.Render();

        Assert.Empty(cut.FindAll(".etape .mud-progress-circular"));
        Assert.Contains("mud-alert-text-success", cut.FindAll(".etape-import")[0].ClassName);
    }
}
