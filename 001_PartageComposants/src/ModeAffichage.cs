/*
 * Declares four named display modes, which are unnumbered, so their values run 0 to 3.
 */
namespace Partage.Composants;

public enum ModeAffichage
{
    Bouton,
    Menu,
    Liste,
    Texte
}
