/*
 * Plain data holder pairing a nullable label with an integer count.
 */
namespace Partage.Composants.TableauDeBord.Modeles
{
    public class Ligne
    {
        public string? Libelle { get; set; }

        public int Nombre { get; set; }
    }
}
