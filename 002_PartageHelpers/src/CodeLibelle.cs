namespace Partage.Helpers;

/// <summary>
/// Couple code / libelle
/// </summary>
public class CodeLibelle
{
    /// <summary>
    /// Code
    /// </summary>
    public string Code { get; set; } = null!;

    /// <summary>
    /// Libellé
    /// </summary>
    public string Libelle { get; set; } = null!;

    /// <summary>
    /// Constructeur
    /// </summary>
    public CodeLibelle()
    {
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="code"></param>
    /// <param name="libelle"></param>
    public CodeLibelle(string code, string libelle)
    {
        this.Code = code;
        this.Libelle = libelle;
    }
}
