namespace Module.Core.Modeles;

/// <summary>
/// Module de l'application (identifiant et libellé)
/// </summary>
public class DescriptionModule
{
    public int Identifiant { get; set; }

    public string Libelle { get; set; } = string.Empty;
}
