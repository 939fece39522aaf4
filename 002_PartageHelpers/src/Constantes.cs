namespace Partage.Helpers;

public static class Constantes
{
    /// <summary>
    /// Délai entre deux redessins suite à un redimensionnement, en millisecondes
    /// </summary>
    public const int DefaultDrawingDuration = 250;
}
