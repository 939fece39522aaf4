/*
 * One entry of a Fonctionnalite's Droits list: a label, a name and a boolean value.
 */
namespace Partage.Helpers.Modeles
{
    /// <summary>
    /// <see cref="Fonctionnalite"/> 
    /// </summary>
    public class Droit
    {
        public string? Libelle { get; set; }
        
        public bool Valeur { get; set; }
        
        public string? Nom { get; set; }
    }
}
