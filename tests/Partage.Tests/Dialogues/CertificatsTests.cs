/*
 * Tests choosing a signing certificate. CertificatService.ChoisirCertificat opens a dialog whose
 * grid merges the certificates found on the workstation through a local assistant with those
 * stored on the server, and its task completes only when that dialog ends. Each test starts the
 * choice without awaiting it, drives the dialog through the shared provider, then awaits the
 * result within five seconds. A workstation certificate is returned directly. A server certificate
 * first needs a password, which the server checks, and a refused or cancelled password leaves the
 * choice open. With no assistant, or an assistant of another version, the grid keeps only server
 * certificates and shows the unavailable notice. The last test checks that the help dialog
 * downloads files that really exist on the host.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Partage.Composants.Certificats;
using Partage.Composants.Modeles;
using Partage.Tests.Outils;

namespace Partage.Tests.Dialogues;

public class CertificatsTests : ContexteDialogues
{
    public CertificatsTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Returns the pending task. It is awaited only after the dialog has been driven, because only
    /// a button click completes it.
    /// </summary>
    private Task<Certificat> Choisir() => Services.GetRequiredService<CertificatService>().ChoisirCertificat();

    /// <summary>
    /// Cellules des lignes du tableau des certificats
    /// </summary>
    private static List<string[]> Lignes<T>(IRenderedComponent<T> rendu) where T : IComponent =>
        rendu.FindAll("#certificats-fusiones tr.e-row").Select(l => l.QuerySelectorAll("td").Select(c => c.TextContent.Trim()).ToArray()).ToList();

    /// <summary>
    /// Waits for the rows to render, then clicks the first one whose text contains the name.
    /// </summary>
    private void CliquerLigne(string nom) =>
        Fournisseur.WaitForElements("#certificats-fusiones tr.e-row").First(l => l.TextContent.Contains(nom)).Click();

    /// <summary>
    /// The password is typed and then Enter is released; KeyUp on Enter is what validates the
    /// password dialog.
    /// </summary>
    private void SaisirMotDePasse(string motDePasse)
    {
        Fournisseur.WaitForElement("input[type=password]").Input(motDePasse);
        Fournisseur.Find("input[type=password]").KeyUp(new KeyboardEventArgs { Key = "Enter" });
    }

    [Fact]
    public async Task ChoisirCertificat_rend_le_certificat_du_poste_choisi()
    {
        // The test assistant is started before rendering so the grid can reach it, and await using
        // stops it at the end of the test.
        await using var assistant = await AssistantPosteEssai.Demarrer();
        await Connecter();
        var choix = Choisir();

        // Four rows are expected, with the server certificate last.
        Fournisseur.WaitForAssertion(() => Assert.Equal(4, Lignes(Fournisseur).Count));
        var lignes = Lignes(Fournisseur);
        // Columns are: friendly name, subject, issuer, expiry, roles, then the type label.
        Assert.Equal(["Camille Martin - signature", "Camille Martin", "Autorité de certification d'essai", "31/12/2027 23:59:59", "DigitalSignature, NonRepudiation", "Local"], lignes[0]);
        Assert.Equal([CertificatServeur, "Logiciel"], [lignes[3][0], lignes[3][5]]);
        // With an assistant present, no unavailable notice is shown.
        Assert.Empty(Fournisseur.FindComponents<WebsocketIndisponible>());

        CliquerLigne("Camille Martin - signature");
        Cliquer("Valider");
        var certificat = await Resultat(choix);
        Assert.Equal("8F3A1C2D4E5B6A7980C1D2E3F4A5B6C7D8E9F0A1", certificat.Identifiant);
        Assert.True(certificat.Local);
    }

    [Fact]
    public async Task ChoisirCertificat_demande_le_mot_de_passe_d_un_certificat_du_serveur_et_le_fait_verifier()
    {
        await Connecter();
        var choix = Choisir();
        CliquerLigne(CertificatServeur);

        Cliquer("Valider");
        SaisirMotDePasse("mauvais");
        // A wrong password raises a notification and leaves the task pending.
        Fournisseur.WaitForAssertion(() => Assert.Contains("Mot de passe incorrect", Notifications.Markup));
        Assert.False(choix.IsCompleted);

        // Le mot de passe refusé est oublié : il est demandé de nouveau
        Cliquer("Valider");
        SaisirMotDePasse("Essai-1234");
        var certificat = await Resultat(choix);
        // A server certificate comes back with the server id "1", not local, and carries the
        // accepted password.
        Assert.Equal("1", certificat.Identifiant);
        Assert.False(certificat.Local);
        Assert.Equal("Essai-1234", certificat.MotdePasse);
    }

    [Fact]
    public async Task ChoisirCertificat_leve_une_annulation_quand_le_choix_est_abandonne()
    {
        await Connecter();
        var choix = Choisir();
        CliquerLigne(CertificatServeur);

        // Abandonner le mot de passe laisse le choix ouvert
        Cliquer("Valider");
        // Cancelling the password dialog closes only that dialog; the chooser stays open and the
        // task stays pending.
        Fournisseur.WaitForElement("input[type=password]");
        Cliquer("Annuler");
        Fournisseur.WaitForAssertion(() => Assert.Empty(Fournisseur.FindAll("input[type=password]")));
        Assert.False(choix.IsCompleted);

        // A second Annuler closes the chooser itself, and the task then fails with
        // OperationCanceledException and this message.
        Cliquer("Annuler");
        var erreur = await Assert.ThrowsAsync<OperationCanceledException>(() => Resultat(choix));
        Assert.Equal("La sélection du certificat a été annulée.", erreur.Message);
    }

    [Fact]
    public async Task CertificatsFusiones_signale_l_assistant_absent_et_garde_les_certificats_du_serveur()
    {
        await Connecter();
        var tableau = Render<CertificatsFusiones>();

        // With no assistant, the test waits up to ten seconds for the grid to settle on the server
        // certificate alone.
        tableau.WaitForAssertion(() => Assert.Equal([CertificatServeur], Lignes(tableau).Select(l => l[0])), TimeSpan.FromSeconds(10));
        Assert.Contains("Le composant additionnel n'a pas été détecté ou n'est pas à jour.", tableau.FindComponent<WebsocketIndisponible>().Markup);
    }

    [Fact]
    public async Task CertificatsFusiones_ignore_un_assistant_d_une_autre_version()
    {
        await using var assistant = await AssistantPosteEssai.Demarrer("0.9.0.0");
        await Connecter();
        var tableau = Render<CertificatsFusiones>();

        tableau.WaitForAssertion(() => Assert.Equal([CertificatServeur], Lignes(tableau).Select(l => l[0])), TimeSpan.FromSeconds(10));
        Assert.Single(tableau.FindComponents<WebsocketIndisponible>());
    }

    [Fact]
    public async Task DialogDocumentationWebSocket_telecharge_la_procedure_et_l_installateur_du_serveur()
    {
        // The dialog is opened through the service and its Result task is kept; this test needs no
        // sign-in.
        var fin = DialogService.Show<DialogDocumentationWebSocket>("Assistant du poste").Result;
        Cliquer("procédure d'installation");
        Cliquer("installer le logiciel");

        // Each download call passes the URL first and the file name second.
        var telechargements = JSInterop.Invocations["telechargerFichierDepuisUrl"].Select(i => i.Arguments).ToList();
        Assert.Equal("Documentation.pdf", telechargements[0][1]);
        Assert.EndsWith(".msi", (string)telechargements[1][1]!);
        using var client = new HttpClient();
        foreach (var arguments in telechargements)
        {
            var adresse = (string)arguments[0]!;
            // Every URL lies under App_Outils on the host, and a real GET on it must succeed.
            Assert.StartsWith(SocleWeb.Url + "App_Outils/", adresse);
            Assert.True((await client.GetAsync(adresse)).IsSuccessStatusCode, adresse);
        }

        Cliquer("Fermer");
        // Closing with Fermer gives a cancelled result.
        Assert.True((await Resultat(fin)).Canceled);
    }
}
