using Module.Core.Modeles;

namespace Module.Core.Extensions;

public static class UtilisateurExtensions
{
    private static readonly string[] CivilitesFeminines = { "Mme", "Madame", "Mlle", "Mademoiselle" };

    /// <summary>
    /// Vrai si l'utilisateur est une femme, d'après sa civilité ou son titre
    /// </summary>
    public static bool EstFeminin(this UtilisateurConnecte? utilisateur) =>
        utilisateur != null &&
        (utilisateur.Titre == 2 || CivilitesFeminines.Contains(utilisateur.Civilite?.Trim().TrimEnd('.'), StringComparer.OrdinalIgnoreCase));
}
