/*
 * Runs with two fixtures: the web platform, and a local assistant started on the first free port
 * the clients try. WebsocketLegacy is static: it checks the assistant's version against the
 * platform, opens a connection for a route, then sends or receives on it. WebsocketFactory builds
 * websockets carrying the session token from the Fluxor authentication state.
 */
using System.Text;
using Authentification.Store;
using Fluxor;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Partage.Helpers;
using Partage.Helpers.Services;
using Partage.Tests.Outils;

namespace Partage.Tests.Helpers;

/// <summary>
/// Le remplaçant de l'assistant du poste, sur le premier port libre de ceux que le client essaie
/// </summary>
public sealed class AssistantPosteFixture : IAsyncLifetime
{
    private WebApplication assistant = null!;

    /// <summary>
    /// The assistant starts once for the class and is disposed after its last test.
    /// </summary>
    public async Task InitializeAsync() => assistant = await AssistantPosteEssai.Demarrer();

    public Task DisposeAsync() => assistant.DisposeAsync().AsTask();
}

public class WebsocketTests : IClassFixture<SocleWebFixture>, IClassFixture<AssistantPosteFixture>
{
    private readonly SocleWebFixture socleWeb;

    /// <summary>
    /// The unused parameter only makes xUnit create the assistant fixture before these tests run.
    /// </summary>
    public WebsocketTests(SocleWebFixture socleWeb, AssistantPosteFixture _)
    {
        this.socleWeb = socleWeb;
    }

    [Fact]
    public async Task WebsocketLegacy_trouve_l_assistant_a_jour_et_echange_avec_lui()
    {
        // The platform URL is passed without its trailing slash.
        Assert.True(await WebsocketLegacy.VersionValide(socleWeb.Url.TrimEnd('/')));

        var certificats = await WebsocketLegacy.Get(await WebsocketLegacy.Connexion("Certificats/ObtenirCertificats"));
        var empreinte = await WebsocketLegacy.SendBytes(await WebsocketLegacy.Connexion("Fichiers/Empreinte"), Encoding.UTF8.GetBytes("abc"));

        Assert.StartsWith("[", Encoding.UTF8.GetString(certificats!));
        // SendBytes returns the assistant's reply to the bytes sent, here a 32-character hex
        // string for "abc".
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encoding.UTF8.GetString(empreinte!));
        // A null connection gives null from both calls instead of throwing.
        Assert.Null(await WebsocketLegacy.Get(null));
        Assert.Null(await WebsocketLegacy.SendBytes(null, new byte[] { 1 }));
    }

    [Fact]
    public async Task WebsocketFactory_relie_l_assistant_avec_le_jeton_de_la_session()
    {
        var services = await socleWeb.Connecter();
        var fabrique = services.GetRequiredService<WebsocketFactory>();
        var version = await socleWeb.CreerClient().GetStringAsync("App_Outils/WebsocketServeur/Windows/version.txt");

        // The factory's token is the one in the authentication state of this session, and it is
        // not empty.
        Assert.Equal(services.GetRequiredService<IState<AuthentificationState>>().Value.Authentification.SessionToken, fabrique.ObtenirSessionToken());
        Assert.False(string.IsNullOrEmpty(fabrique.ObtenirSessionToken()));
        // The assistant answers with the version text that the platform serves, as a JSON string
        // in quotes.
        Assert.Equal($"\"{version}\"", await fabrique.CreerWebsocket("Informations/ObtenirVersion").Get());
        // A websocket with no token and port 0 yields an empty string instead of throwing.
        Assert.Equal(string.Empty, await new Websocket("Informations/ObtenirVersion", null, 0).Get());
    }
}
