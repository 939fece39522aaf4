namespace Authentification.Service;

/// <summary>
/// Jeton de session pour l'assistant du poste de travail, donné à la connexion
/// </summary>
public class InitWebsocketSession
{
    public string? SessionToken { get; set; }
}
