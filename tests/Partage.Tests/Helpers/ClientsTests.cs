/*
 * Exercises the service clients of a connected session, each built by SocleWebFixture.Connecter
 * and talking over HTTP to the fixture's server. Search profiles are checked for their order, the
 * added entries -2 and -3, their caching and how saving, renaming and deleting affect the cache.
 * Users, services and functions, annex URLs and avatar URLs are checked for filtering, session
 * caching and their empty result on unknown input. The profile client keeps a static cache, so
 * tests that need a fresh load call ViderCache first.
 */
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Microsoft.Extensions.DependencyInjection;
using Module.Core;
using Partage.Helpers;
using Partage.Exemple.Modules.Dossiers;
using Partage.Helpers.Modeles;
using Partage.Tests.Outils;
using ProfilRechercheClient = Partage.Helpers.Services.ProfilRecherche;

namespace Partage.Tests.Helpers;

/// <summary>
/// Les clients des API du socle web, contre son remplaçant, dans une session connectée
/// </summary>
public class ClientsTests : IClassFixture<SocleWebFixture>
{
    /// <summary>
    /// One server for every test in this class, so profiles saved or renamed by one test stay
    /// visible to the others.
    /// </summary>
    private readonly SocleWebFixture socleWeb;

    public ClientsTests(SocleWebFixture socleWeb)
    {
        this.socleWeb = socleWeb;
    }

    [Fact]
    public async Task ProfilRecherche_encadre_les_profils_du_serveur_et_les_garde_en_cache()
    {
        var client = (await socleWeb.Connecter()).GetRequiredService<ProfilRechercheClient>();
        // Without this, a list cached by an earlier test would be served and the first-load case
        // below would not be exercised.
        ProfilRechercheClient.ViderCache();

        // Dès le premier chargement, la recherche avancée ne reçoit pas l'entrée -2
        Assert.Equal(new[] { 1, 2, -3 }, (await client.ObtenirProfils(1, 2, isRechercheAvancee: true)).Select(p => p.Identifiant));
        var profils = await client.ObtenirProfils(1, 2);

        // Prioritaires d'abord, puis prédéfinis ; la recherche personnalisée (-2) en tête, la recherche avancée (-3) cachée à la fin
        Assert.Equal(new[] { -2, 1, 2, -3 }, profils.Select(p => p.Identifiant));
        // The -2 entry's label comes from the resources, not from the server.
        Assert.Equal(PartageHelpersResources.SelectFiltreEffectuerRecherchePersonnalisee, profils[0].Libelle);
        Assert.True(profils[^1].IsHidden);
        Assert.True(client.IsCache(1, 2));
        // Same, not Equal: a cached read returns the very list instance built on the first load.
        Assert.Same(profils, await client.ObtenirProfils(1, 2));
        // The cached list still holds -2, yet the advanced search filters it out on every read.
        Assert.DoesNotContain(await client.ObtenirProfils(1, 2, isRechercheAvancee: true), p => p.Identifiant == -2);

        // Each state is cached apart from (1, 2): state 0 yields nothing at all, not even -2 or
        // -3, and state 9 yields only -2, -1 and -3.
        Assert.Empty(await client.ObtenirProfils(1, 0));
        Assert.Equal(new[] { -2, -1, -3 }, (await client.ObtenirProfils(1, 9)).Select(p => p.Identifiant));
    }

    [Fact]
    public async Task ProfilRecherche_sauvegarde_renomme_et_supprime_un_profil()
    {
        var client = (await socleWeb.Connecter()).GetRequiredService<ProfilRechercheClient>();
        // A new profile has no identifier yet; Recherche accepts any object, here an anonymous
        // one.
        var profil = new ProfilRecherche("Mes dossiers", 2, 1) { Recherche = new { Objet = "budget" } };

        var sauvegarde = await client.SauvegarderProfil(profil);
        Assert.True(sauvegarde.success);
        // Saving writes the identifier the server assigned back into this same profile object,
        // which the rename and delete below reuse.
        Assert.True(profil.Identifiant > 3);

        Assert.True((await client.Renommer(profil.Identifiant, "Budget")).success);
        // The cache is cleared by hand, so the label read next comes from a fresh server load.
        ProfilRechercheClient.ViderCache();
        Assert.Contains(await client.ObtenirProfils(1, 2), p => p.Identifiant == profil.Identifiant && p.Libelle == "Budget");

        Assert.True((await client.SupprimerProfil(profil)).success);
        // Deleting a profile drops the cached list for its pair, so the next read reloads it
        // without the profile.
        Assert.False(client.IsCache(1, 2));
        Assert.DoesNotContain(await client.ObtenirProfils(1, 2), p => p.Identifiant == profil.Identifiant);
    }

    [Fact]
    public void Le_clone_d_un_profil_garde_sa_recherche_typee()
    {
        var profil = new ProfilRecherche(1, "Dossiers urgents", 1) { Recherche = new RechercheDossiers { Urgent = true } };

        // IsType fails unless Clone keeps the runtime type of Recherche, and the Urgent flag must
        // survive the copy.
        Assert.True(Assert.IsType<RechercheDossiers>(profil.Clone().Recherche).Urgent);
    }

    [Fact]
    public async Task ProfilRecherche_rend_l_erreur_du_serveur()
    {
        var client = (await socleWeb.Connecter()).GetRequiredService<ProfilRechercheClient>();

        // Renommer returns a (success, message) tuple; for an unknown identifier the message is
        // the server's own text, passed through unchanged.
        Assert.Equal((false, "Le profil 999 n'existe pas."), await client.Renommer(999, "Autre"));
        // A failed delete returns the fixed resource message, not the server's text.
        Assert.Equal((false, PartageHelpersResources.ErreurSuppressionProfil), await client.SupprimerProfil(new ProfilRecherche { Identifiant = 999 }));

        var sauvegarde = await client.SauvegarderProfil(new ProfilRecherche { Identifiant = 999, Libelle = "Absent" });
        Assert.False(sauvegarde.success);
        // StartsWith, because the save error message begins with the resource text and may carry
        // more after it.
        Assert.StartsWith(PartageHelpersResources.ErreurSauvegardeProfil, sauvegarde.message);
    }

    [Fact]
    public async Task Utilisateur_liste_les_utilisateurs_d_une_organisation_ou_d_un_service()
    {
        var client = (await socleWeb.Connecter()).GetRequiredService<Partage.Helpers.Services.Utilisateur>();

        var organisation = await client.ObtenirUtilisateurs(1);
        var service = await client.ObtenirUtilisateurs(1, 11);

        // Order() makes the check independent of the order the server returns users in.
        Assert.Equal(new[] { "Bernard", "Lefèvre", "Martin" }, organisation.Select(u => u.Nom).Order());
        Assert.NotEmpty(service);
        Assert.All(service, u => Assert.Contains(11, u.IdServices));
        // Strictly fewer, so the service filter is shown to drop users rather than return the
        // whole organisation.
        Assert.True(service.Count < organisation.Count);
        // An unknown organisation gives an empty list, not null or an exception.
        Assert.Empty(await client.ObtenirUtilisateurs(99));
    }

    [Fact]
    public async Task ServicesFonctions_nomme_le_service_racine_et_garde_la_liste_en_session()
    {
        var services = await socleWeb.Connecter();
        var client = services.GetRequiredService<Partage.Helpers.Services.ServicesFonctions>();

        var liste = await client.ObtenirServicesFonctions(1);
        var julien = await client.ObtenirServicesFonctions(1, 2);

        Assert.Contains(liste, s => s.IdService == -1 && s.LibelleService == PartageHelpersResources.ServiceRacine);
        // The list is kept in CacheSession under "servicesFonctions" followed by the organisation
        // id, e.g. "servicesFonctions1" for organisation 1; the repeat call returns that same
        // instance.
        Assert.Same(liste, services.GetRequiredService<CacheSession>().Obtenir<List<ServiceFonction>>("servicesFonctions1"));
        Assert.Same(liste, await client.ObtenirServicesFonctions(1));
        Assert.NotEmpty(julien);
        Assert.All(julien, s => Assert.Equal(2, s.IdentifiantUtilisateur));
    }

    [Fact]
    public async Task Annexes_donne_l_adresse_d_une_annexe_connue_et_rien_sinon()
    {
        var client = (await socleWeb.Connecter()).GetRequiredService<Annexes>();
        // Lowercase hexadecimal MD5 of the UTF-8 annex text; the client needs both this hash and
        // the annex identifier.
        var hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("Note de synthèse : le budget primitif est présenté au conseil municipal.")));

        var url = await client.GetUrlAnnexe(501, hash);

        // The URL is fetched by a plain client that has only the base address, and it serves the
        // annex content.
        Assert.Contains("Note de synthèse", await socleWeb.CreerClient().GetStringAsync(url));
        // A zero identifier, an empty hash or a hash that matches nothing each give an empty
        // string, not null or an exception.
        Assert.Equal(string.Empty, await client.GetUrlAnnexe(0, hash));
        Assert.Equal(string.Empty, await client.GetUrlAnnexe(501, ""));
        Assert.Equal(string.Empty, await client.GetUrlAnnexe(501, "0123456789abcdef0123456789abcdef"));
    }

    [Fact]
    public async Task Avatar_donne_l_adresse_de_l_image_des_initiales_avec_la_session()
    {
        var avatar = (await socleWeb.Connecter()).GetRequiredService<Avatar>();

        var url = avatar.ObtenirUrl(1);
        var image = await socleWeb.CreerClient().GetAsync(url);

        // Fixed size parameters 18, 40 and 40, with the session key appended so the image can be
        // fetched by a client without the session.
        Assert.Equal($"{socleWeb.Url}Avatar/Image?idUsr=1&fontSize=18&height=40&width=40&session=cle-camille-martin", url);
        Assert.Equal("image/svg+xml", image.Content.Headers.ContentType!.MediaType);
        Assert.Contains(">CM<", await image.Content.ReadAsStringAsync());
        // Same instance: the URL is cached per user and not rebuilt.
        Assert.Same(url, avatar.ObtenirUrl(1));
        // User 0 falls back to the text "N A", while empty text yields no URL at all.
        Assert.Contains("texte=N A", avatar.ObtenirUrl(0));
        Assert.Equal(string.Empty, avatar.ObtenirUrl(""));
    }

    [Fact]
    public async Task Avatar_garde_une_adresse_par_taille_et_passe_le_texte_entier()
    {
        var avatar = (await socleWeb.Connecter()).GetRequiredService<Avatar>();

        Assert.Contains("width=40", avatar.ObtenirUrl(2));
        // The false flag drops the width, so each size gets its own URL and cache entry.
        Assert.DoesNotContain("width=40", avatar.ObtenirUrl(2, false));
        // The text, with its ampersand and accents, is escaped in the query so it comes back whole
        // rather than cut at the "&".
        Assert.Equal("Recherche & Développement", HttpUtility.ParseQueryString(new Uri(avatar.ObtenirUrl("Recherche & Développement")).Query)["texte"]);
    }
}
