namespace Partage.Composants.TableauDeBord.Modeles;

/// <summary>
/// Describes one statistic to show on the dashboard; NomOption is the lookup key into the
/// statistics list.
/// </summary>
public interface IOptionTableauDeBord
{
    /// <summary>
    /// Libellé du statistique à montrer
    /// </summary>
    string Libelle { get; set; }
    /// <summary>
    /// Le nom du statistique dont on a besoin pour trouver dans la liste des statistiques.
    /// </summary>
    string NomOption { get; set; }
    /// <summary>
    /// Indique si on affiche les chiffres sous forme de diagramme circulaire
    /// </summary>
    bool DiagrammeCirculaire { get; set; }
}
