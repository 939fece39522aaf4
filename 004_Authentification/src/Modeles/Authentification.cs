using System.Net.Http.Json;
using Authentification.Store;
using Blazored.SessionStorage;
using Module.Core.Modeles;

namespace Authentification.Modeles;

/// <summary>
/// Authentification de la session : utilisateur, organisation, clé d'API, options et modules
/// </summary>
public class Authentification
{
    public string ApiKey { get; set; } = string.Empty;

    public Organisation Organisation { get; set; } = new();

    public UtilisateurConnecte Utilisateur { get; set; } = new();

    public List<Option> Options { get; set; } = new();

    public List<DescriptionModule> Modules { get; set; } = new();

    /// <summary>
    /// Jeton de session pour l'assistant du poste de travail
    /// </summary>
    public string? SessionToken { get; set; }

    /// <summary>
    /// Vrai si la session est connectée
    /// </summary>
    public bool EstValide() => !string.IsNullOrEmpty(ApiKey) && Utilisateur.Identifiant > 0;

    /// <summary>
    /// Modifie l'option, ou l'ajoute si elle n'existe pas
    /// </summary>
    public void ModifierOption(string cle, string valeur)
    {
        var option = Options.FirstOrDefault(o => o.Cle == cle);
        if (option == null)
        {
            Options.Add(new Option { Cle = cle, Valeur = valeur });
            return;
        }

        option.Valeur = valeur;
    }

    /// <summary>
    /// Enregistre les options de l'utilisateur sur le socle web
    /// </summary>
    public static Task<bool> EnregistrerOptions(AuthentificationState state, HttpClient httpClient) =>
        EnregistrerOptionsAsync(state, httpClient, null, null);

    /// <summary>
    /// Enregistre les options de l'utilisateur sur le socle web, et dans la session du navigateur si elle est donnée
    /// </summary>
    /// <param name="retour">Appelé avec le résultat de l'enregistrement</param>
    public static async Task<bool> EnregistrerOptionsAsync(AuthentificationState state, HttpClient httpClient,
        Action<bool>? retour, ISessionStorageService? sessionStorage)
    {
        var authentification = state.Authentification;
        var response = await httpClient.PostAsJsonAsync("api/authentification/options",
            new { authentification.ApiKey, authentification.Options });

        if (sessionStorage != null)
        {
            await sessionStorage.SetItemAsync("Options", authentification.Options);
        }

        retour?.Invoke(response.IsSuccessStatusCode);
        return response.IsSuccessStatusCode;
    }
}
