/*
 * Checks two helpers. The first test shows that SF_PdfAnnotation, built for a page count, holds
 * one empty annotation set per zero-based page, and that Clone gives a fully independent copy. The
 * second fetches service and function rows from the test web host and groups them by user id into
 * the static ServicesFonctionsHelper.DictionnaireServicesFonctions. It then reads them back as
 * functions grouped by service, both through the helper and through a user model. That static
 * dictionary is shared state, so each lookup only sees the rows assigned just before it.
 */
using Microsoft.Extensions.DependencyInjection;
using Module.Core.Modeles;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles.SF_PDF;
using Partage.Helpers;
using Partage.Helpers.Services;
using Partage.Tests.Outils;

namespace Partage.Tests.AutresComposants;

/// <summary>
/// IClassFixture makes xUnit build one SocleWebFixture for all tests of this class and pass it to
/// the constructor.
/// </summary>
public class AnnotationsEtServicesTests : IClassFixture<SocleWebFixture>
{
    private readonly SocleWebFixture socleWeb;

    public AnnotationsEtServicesTests(SocleWebFixture socleWeb) => this.socleWeb = socleWeb;

    [Fact]
    public void SF_PdfAnnotation_a_une_collection_par_page_et_se_clone_en_profondeur()
    {
        // Three pages give the keys 0, 1 and 2. The PageNumber set on an annotation below is a
        // separate value and does not have to match its key.
        var annotations = new SF_PdfAnnotation(3);
        Assert.Equal([0, 1, 2], annotations.PdfAnnotation.Keys);
        Assert.All(annotations.PdfAnnotation.Values, page => Assert.Empty(page.StampAnnotations));
        annotations.PdfAnnotation[1].StampAnnotations.Add(new Stampannotation
        {
            AnnotName = "visa", PageNumber = 2, Appearance = [new Appearance { Imagedata = "data:image/png;base64,AA==" }]
        });
        annotations.PdfAnnotation[2].FreeTextAnnotations.Add(new FreeTextAnnotation { AnnotName = "note", Text = "Vu", FontSize = 10.5f });

        // The copy is changed after cloning: its stamp is renamed and a signature is added to its
        // page 0. The checks on the original then prove that neither the lists nor the annotation
        // objects are shared.
        var copie = annotations.Clone();
        copie.PdfAnnotation[1].StampAnnotations[0].AnnotName = "modifie";
        copie.PdfAnnotation[0].SignatureAnnotations.Add(new SignatureAnnotation());

        Assert.Equal([0, 1, 2], copie.PdfAnnotation.Keys);
        var tampon = Assert.Single(annotations.PdfAnnotation[1].StampAnnotations);
        Assert.Equal("visa", tampon.AnnotName);
        // The copy still carries the nested page number and appearance image data, so the clone
        // copied values below the top level too.
        Assert.Equal(2, Assert.Single(copie.PdfAnnotation[1].StampAnnotations).PageNumber);
        Assert.Equal("data:image/png;base64,AA==", Assert.Single(copie.PdfAnnotation[1].StampAnnotations[0].Appearance).Imagedata);
        Assert.Empty(annotations.PdfAnnotation[0].SignatureAnnotations);
        var note = Assert.Single(copie.PdfAnnotation[2].FreeTextAnnotations);
        // The tuple compares the three fields at once. 10.5 is exactly representable as a float,
        // so the equality is exact.
        Assert.Equal(("note", "Vu", 10.5f), (note.AnnotName, note.Text, note.FontSize));
    }

    [Fact]
    public async Task Les_services_et_fonctions_d_un_utilisateur_se_regroupent_par_service()
    {
        // Signs in through the shared fixture and gives the services of that session, from which
        // the ServicesFonctions client is resolved.
        var services = await socleWeb.Connecter();
        var client = services.GetRequiredService<ServicesFonctions>();
        // Comme un appelant : la liste de l'organisation, complétée par celle d'un utilisateur (lignes en double)
        var lignes = (await client.ObtenirServicesFonctions(1)).Concat(await client.ObtenirServicesFonctions(1, 1));
        // Grouping by user id keeps the duplicated rows inside each user's list. The key
        // assertions below show that the lookup still yields each service once.
        ServicesFonctionsHelper.DictionnaireServicesFonctions = lignes
            .GroupBy(l => l.IdentifiantUtilisateur)
            .ToDictionary(g => g.Key, g => g.ToList());

        // FonctionsParServiceDictionary reads the static dictionary filled just above, so it must
        // run after that assignment. For user 1 it yields a root entry with id -1 first, then
        // service 10.
        var camille = new Partage.Helpers.Modeles.Utilisateur { Identifiant = 1 }.FonctionsParServiceDictionary();
        Assert.Equal([new IdLibelle(-1, PartageHelpersResources.ServiceRacine), new IdLibelle(10, "Direction générale")], camille.Keys);
        Assert.All(camille.Values, fonctions => Assert.Equal([new IdLibelle(1, "Directeur")], fonctions));

        // Indexing with a freshly built IdLibelle works only because keys are matched by their id
        // and label values.
        var julien = ServicesFonctionsHelper.ObtenirServicesFonctions(2);
        Assert.Equal([new IdLibelle(2, "Chef de service")], julien[new IdLibelle(11, "Ressources humaines")]);
        Assert.Equal([new IdLibelle(3, "Agent")], julien[new IdLibelle(12, "Finances")]);

        // An id with no rows gives an empty result rather than an exception.
        Assert.Empty(ServicesFonctionsHelper.ObtenirServicesFonctions(99));
    }
}
