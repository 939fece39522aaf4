namespace Module.Core.Services;

/// <summary>
/// Lecture des options web de l'application sur le socle web
/// </summary>
public class OptionsWeb : ClientApiBase
{
    public OptionsWeb(HttpClient httpClient) : base(httpClient)
    {
    }

    /// <summary>
    /// Valeur de l'option, vide si elle n'existe pas
    /// </summary>
    public async Task<string> Obtenir(string nom)
    {
        var response = await HttpClient.GetAsync($"api/optionsweb/{Uri.EscapeDataString(nom)}");

        return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : string.Empty;
    }
}
