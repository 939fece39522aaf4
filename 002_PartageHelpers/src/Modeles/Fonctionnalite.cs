/*
 * Holds an identifier, a label, a name and an optional list of Droit entries.
 */
namespace Partage.Helpers.Modeles
{
    public class Fonctionnalite
    {
        public int Identifiant { get; set; }
        
        public string? Libelle { get; set; }
        
        public string? Nom { get; set; }
        
        public List<Droit>? Droits { get; set; }
    }
}
