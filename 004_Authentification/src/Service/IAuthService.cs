namespace Authentification.Service;

public interface IAuthService
{
    /// <summary>
    /// Connexion à l'organisation avec la clé d'API de l'utilisateur
    /// </summary>
    /// <returns>Vrai si la connexion a réussi</returns>
    Task<bool> LoginAvecApiKey(string apiKey, string codeOrganisation);
}
