/*
 * Logs in to the web platform with an API key and an organisation code: it posts both to
 * api/authentification/apikey and reads back a RetourApi wrapping an Authentification. The result
 * then goes to three places: the static module Cache, the scoped InitWebsocketSession and the
 * Fluxor store.
 */
using System.Net.Http.Json;
using Authentification.Store;
using Fluxor;
using Module.Core;
using Module.Core.Modeles;

namespace Authentification.Service;

/// <summary>
/// Connexion au socle web ; le résultat est placé dans l'état Fluxor
/// </summary>
public class AuthService : IAuthService
{
    private readonly HttpClient httpClient;
    private readonly IDispatcher dispatcher;
    private readonly InitWebsocketSession initWebsocketSession;

    public AuthService(HttpClient httpClient, IDispatcher dispatcher, InitWebsocketSession initWebsocketSession)
    {
        this.httpClient = httpClient;
        this.dispatcher = dispatcher;
        this.initWebsocketSession = initWebsocketSession;
    }

    public async Task<bool> LoginAvecApiKey(string apiKey, string codeOrganisation)
    {
        var response = await httpClient.PostAsJsonAsync("api/authentification/apikey",
            new { ApiKey = apiKey, CodeOrganisation = codeOrganisation });
        if (!response.IsSuccessStatusCode)
        {
            return false;
        }

        var retour = await response.Content.ReadFromJsonAsync<RetourApi<Modeles.Authentification>>();
        // A success status is not enough, because an error flag or a missing payload in the body
        // also fails the login, and then nothing is stored.
        if (retour == null || retour.Error || retour.Payload == null)
        {
            return false;
        }

        Cache.AjouterModules(retour.Payload.Modules);
        initWebsocketSession.SessionToken = retour.Payload.SessionToken;
        dispatcher.Dispatch(new ConnexionAction(retour.Payload));

        return true;
    }
}
