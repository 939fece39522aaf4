/*
 * Tests the HttpClient extensions against the fixture's server. The session-cached GET helpers
 * (JSON, bytes, API envelope, string) keep their result in a CacheSession keyed by the URL, next
 * to a "chargement" flag under the same URL, and SupprimerCacheUrlSession clears both. The plain
 * calls return null, or false for booleans, when the server answers with an error. A failed cached
 * load is checked to leave nothing behind that would make the next call wait, and UploadFile is
 * checked to send the file under the given form field name.
 */
using Microsoft.Extensions.DependencyInjection;
using Module.Core;
using Partage.Helpers;
using Partage.Helpers.Extensions;
using Partage.Helpers.Modeles;
using Partage.Tests.Outils;

namespace Partage.Tests.Helpers;

public class HttpClientExtensionsTests : IClassFixture<SocleWebFixture>
{
    /// <summary>
    /// Each constant serves both as the request URL and as the cache key checked below.
    /// </summary>
    private const string UrlServices = "api/servicesfonctions/1";
    private const string UrlProfils = "Profil/ChargerProfils?etat=2&idModule=1";

    private readonly SocleWebFixture socleWeb;

    public HttpClientExtensionsTests(SocleWebFixture socleWeb)
    {
        this.socleWeb = socleWeb;
    }

    [Fact]
    public async Task Le_cache_de_session_sert_la_reponse_deja_chargee_jusqu_a_sa_suppression()
    {
        var services = await socleWeb.Connecter();
        var client = services.GetRequiredService<HttpClient>();
        var cache = services.GetRequiredService<CacheSession>();

        var liste = await client.GetJsonCacheAsync<List<ServiceFonction>>(UrlServices, cache);
        var pdf = await client.GetBytesCacheAsync("App_Outils/WebsocketServeur/Windows/Documentation.pdf", cache);
        var profils = await client.GetRetourApiCacheAsync<List<ProfilRecherche>>(UrlProfils, cache);

        Assert.NotEmpty(liste);
        // Same, not Equal: the second call returns the cached object without a new request.
        Assert.Same(liste, await client.GetJsonCacheAsync<List<ServiceFonction>>(UrlServices, cache));
        Assert.True(pdf.IsPdf());
        Assert.Same(pdf, await client.GetBytesCacheAsync("App_Outils/WebsocketServeur/Windows/Documentation.pdf", cache));
        Assert.Equal(2, profils.Count);
        Assert.Same(profils, await client.GetRetourApiCacheAsync<List<ProfilRecherche>>(UrlProfils, cache));

        // Returns true when an entry was removed; the value and its loading flag are both cleared.
        Assert.True(client.SupprimerCacheUrlSession(UrlServices, cache));
        Assert.Null(cache.Obtenir<List<ServiceFonction>>(UrlServices));
        Assert.False(cache.Obtenir<bool>("chargement" + UrlServices));
        // After removal the next call loads again and builds a new object.
        Assert.NotSame(liste, await client.GetJsonCacheAsync<List<ServiceFonction>>(UrlServices, cache));
    }

    [Fact]
    public async Task Les_appels_json_lisent_la_reponse_ou_rendent_la_valeur_par_defaut_en_erreur()
    {
        var client = socleWeb.CreerClient();

        // PostRetourApiAsync unwraps the API envelope; the rename persists on this class's server,
        // which the next line reads back.
        Assert.Equal("Urgents", await client.PostRetourApiAsync<string>("Profil/RenommerProfil", new { IdentifiantProfil = 1, Nom = "Urgents" }));
        Assert.Contains(await client.GetRetourApiAsync<List<ProfilRecherche>>(UrlProfils), p => p.Libelle == "Urgents");
        // The handler answers " True\n" to any request, so GetBoolAsync is shown to ignore
        // surrounding whitespace; the URL is absolute because this client has no base address.
        Assert.True(await new HttpClient(new ReponseTexte(" True\n")).GetBoolAsync("http://localhost/"));
        Assert.False(await client.GetBoolAsync("api/optionsweb/autoriserSignataireAffichageCertificatsMasques"));

        // Unknown organisation, missing route and missing option all give null; each string call
        // gets a fresh CacheSession so no earlier entry can answer.
        Assert.Null(await client.GetJsonAsync<List<ServiceFonction>>("api/servicesfonctions/99"));
        Assert.Null(await client.GetRetourApiAsync<List<ProfilRecherche>>("Profil/Absent"));
        Assert.Null(await client.GetStringCacheAsync("api/optionsweb/absente", new CacheSession()));
        Assert.Equal("5", await client.GetStringCacheAsync("api/optionsweb/NombrePortsWebsocketAVerifier", new CacheSession()));
    }

    [Fact]
    public async Task Un_chargement_en_echec_est_retente_a_l_appel_suivant_au_lieu_d_attendre()
    {
        var client = socleWeb.CreerClient();
        var cache = new CacheSession();

        // Sans adresse de base, la requête lève une exception au lieu de répondre
        var sansAdresse = new HttpClient();

        // Two rounds: if a failed load left its loading flag set, the second round would wait
        // forever, which WaitAsync turns into a failure after 5 seconds.
        for (var appel = 0; appel < 2; appel++)
        {
            Assert.Null(await client.GetJsonCacheAsync<List<ServiceFonction>>("api/servicesfonctions/99", cache).WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.Null(await client.GetStringCacheAsync("api/optionsweb/absente", cache).WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.Null(await client.GetBytesCacheAsync("App_Outils/WebsocketServeur/Windows/Absente.pdf", cache).WaitAsync(TimeSpan.FromSeconds(5)));
            // With no base address HttpClient rejects a relative URL with
            // InvalidOperationException, which reaches the caller instead of becoming null; the
            // shared cache must not keep this failure either.
            await Assert.ThrowsAsync<InvalidOperationException>(() => sansAdresse.GetJsonCacheAsync<List<ServiceFonction>>("api/servicesfonctions/1", cache).WaitAsync(TimeSpan.FromSeconds(5)));
            await Assert.ThrowsAsync<InvalidOperationException>(() => sansAdresse.GetStringCacheAsync("api/optionsweb/NombrePortsWebsocketAVerifier", cache).WaitAsync(TimeSpan.FromSeconds(5)));
            await Assert.ThrowsAsync<InvalidOperationException>(() => sansAdresse.GetBytesCacheAsync("App_Outils/WebsocketServeur/Windows/Documentation.pdf", cache).WaitAsync(TimeSpan.FromSeconds(5)));
        }
    }

    [Fact]
    public async Task UploadFile_envoie_le_fichier_sous_le_nom_de_champ_donne()
    {
        var client = socleWeb.CreerClient();
        var contenu = await File.ReadAllBytesAsync(Path.Combine(AppContext.BaseDirectory, "Donnees", "SocleWeb", "certificat-essai.pfx"));

        // The fourth argument names the form field; the call without it uses another name, which
        // the server refuses.
        var envoye = await client.UploadFile(contenu, "MonProfil/AjouterCertificat?idUsr=2", "Élise.pfx", "fileUpload");
        var refuse = await client.UploadFile(contenu, "MonProfil/AjouterCertificat?idUsr=2", "Élise.pfx");

        Assert.True(envoye.IsSuccessStatusCode);
        Assert.Contains("Élise", await envoye.Content.ReadAsStringAsync());
        Assert.False(refuse.IsSuccessStatusCode);
    }

    /// <summary>
    /// Répond le texte donné à toute requête
    /// </summary>
    private sealed class ReponseTexte(string texte) : HttpMessageHandler
    {
        /// <summary>
        /// Ignores the request and returns a default response, status 200, whose body is the given
        /// text.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage requete, CancellationToken annulation) =>
            Task.FromResult(new HttpResponseMessage { Content = new StringContent(texte) });
    }
}
