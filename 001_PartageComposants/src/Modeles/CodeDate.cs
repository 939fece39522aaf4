/*
 * Declares two date codes, Dynamique (0) and Periode (1), with no explicit values.
 */
namespace Partage.Composants.Modeles;

public enum CodeDate
{
    Dynamique,
    Periode
}
