namespace Authentification.Modeles;

/// <summary>
/// Option de l'utilisateur (clé / valeur)
/// </summary>
public class Option
{
    public string Cle { get; set; } = string.Empty;

    public string? Valeur { get; set; }
}
