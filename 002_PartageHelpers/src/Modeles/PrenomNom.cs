/*
 * Pairs a first name and a last name, both nullable strings.
 */
namespace Partage.Helpers.Modeles
{
    public class PrenomNom
    {
        public string? Prenom { get; set; }
        
        public string? Nom { get; set; }
    }
}
