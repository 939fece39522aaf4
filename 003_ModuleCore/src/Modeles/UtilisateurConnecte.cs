namespace Module.Core.Modeles;

/// <summary>
/// Utilisateur connecté à la session
/// </summary>
public class UtilisateurConnecte
{
    public int Identifiant { get; set; }

    public string Nom { get; set; } = string.Empty;

    public string Prenom { get; set; } = string.Empty;

    /// <summary>
    /// Civilité (M., Mme...)
    /// </summary>
    public string Civilite { get; set; } = string.Empty;

    /// <summary>
    /// Titre : 1 Monsieur, 2 Madame
    /// </summary>
    public int Titre { get; set; }
}
