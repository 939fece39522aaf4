namespace Module.Core.Modeles;

/// <summary>
/// Couple identifiant / libellé, comparé par valeur
/// </summary>
public record IdLibelle(int Identifiant, string Libelle);
