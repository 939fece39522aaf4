/*
 * Declares five dynamic date units, from Aucun (0) through Mois (4).
 */
namespace Partage.Composants.Modeles;

public enum TypeDateDynamique
{
    Aucun,
    Jours,
    Semaines,
    SemainesCalendaire,
    Mois,
}
