/*
 * Drives the server certificate list in edit mode against the test web host. Afficher signs in,
 * renders the component and waits until the only row is the certificate already stored for the
 * signed-in user. Uploads go through the inner InputFile, deletion needs ticked rows plus a
 * confirmation, and search filters the rows by name. The delete test then reads the stored list
 * back through the API, so it checks the server state and not only the grid.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using Partage.Composants.Certificats;
using Partage.Composants.Modeles;
using Partage.Tests.Outils;

namespace Partage.Tests.Dialogues;

public class CertificatsDistantsTests : ContexteDialogues
{
    public CertificatsDistantsTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    private async Task<IRenderedComponent<CertificatsDistants>> Afficher()
    {
        await Connecter();
        var composant = Render<CertificatsDistants>(p => p.Add(c => c.Modification, true));
        composant.WaitForAssertion(() => Assert.Equal([CertificatServeur], Noms(composant)));
        return composant;
    }

    /// <summary>
    /// The second cell of each data row holds the certificate's friendly name.
    /// </summary>
    private static IEnumerable<string> Noms(IRenderedComponent<CertificatsDistants> composant) =>
        composant.FindAll("tr.e-row td:nth-child(2)").Select(c => c.TextContent.Trim());

    [Fact]
    public async Task CertificatsDistants_ajoute_les_fichiers_pfx_et_p12_puis_supprime_les_certificats_selectionnes()
    {
        var composant = await Afficher();
        // The same test PFX bytes are uploaded under two names. Each added row shows the file name
        // without its extension.
        var pfx = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Donnees", "SocleWeb", "certificat-essai.pfx"));

        composant.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(pfx, "nouveau.pfx"),
            InputFileContent.CreateFromText("pas un certificat", "note.txt"), InputFileContent.CreateFromBinary(pfx, "autre.p12"));
        // The text file is rejected with a notification, while both certificates are added in
        // upload order after the existing one.
        composant.WaitForAssertion(() => Assert.Equal([CertificatServeur, "nouveau", "autre"], Noms(composant)));
        Assert.Contains("Impossible d'ajouter le certificat", Notifications.Markup);

        // Row 0 is the existing certificate, so rows 1 and 2 are the two just added.
        void Cocher(int ligne) => composant.FindAll("tr.e-row input.e-checkselect")[ligne].Change(true);
        Cocher(1);
        Cocher(2);
        composant.FindAll("button").Single(b => b.TextContent.Contains("Supprimer")).Click();
        // Answering "Non" deletes nothing.
        Cliquer("Non");
        Assert.Equal([CertificatServeur, "nouveau", "autre"], Noms(composant));

        composant.FindAll("button").Single(b => b.TextContent.Contains("Supprimer")).Click();
        Cliquer("Oui");
        composant.WaitForAssertion(() => Assert.Equal([CertificatServeur], Noms(composant)));
        // Once deletion leaves nothing ticked, the Supprimer button is disabled again.
        composant.WaitForAssertion(() => Assert.True(composant.FindAll("button").Single(b => b.TextContent.Contains("Supprimer")).HasAttribute("disabled")));
        // Asks the API for user 1's certificates, to confirm the deletion reached the server.
        var surLeServeur = JsonConvert.DeserializeObject<List<Certificat>>(await SocleWeb.CreerClient().GetStringAsync("api/certificats/1"))!;
        Assert.Equal([CertificatServeur], surLeServeur.Select(c => c.NomConvivial));
    }

    [Fact]
    public async Task CertificatsDistants_recherche_sans_tenir_compte_de_la_casse()
    {
        var composant = await Afficher();

        // An upper-case fragment of the name still matches; an unknown word leaves no rows.
        composant.Find("input.mud-input-slot").Input("ESSAI DE");
        composant.WaitForAssertion(() => Assert.Equal([CertificatServeur], Noms(composant)));
        composant.Find("input.mud-input-slot").Input("inconnu");
        composant.WaitForAssertion(() => Assert.Empty(Noms(composant)));
    }
}
