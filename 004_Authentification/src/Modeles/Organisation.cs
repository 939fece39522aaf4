namespace Authentification.Modeles;

/// <summary>
/// Organisation de la session
/// </summary>
public class Organisation
{
    public long Identifiant { get; set; }

    public string Libelle { get; set; } = string.Empty;

    /// <summary>
    /// Code de l'organisation, donné à la connexion
    /// </summary>
    public string IdentifiantSpecifique { get; set; } = string.Empty;
}
