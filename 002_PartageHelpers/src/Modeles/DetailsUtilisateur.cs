/*
 * Holds a user's details: two integer identifiers, a title number and nullable strings for name,
 * contact, function, civility, last connection and deactivation reason.
 */
namespace Partage.Helpers.Modeles
{
    public class DetailsUtilisateur
    {
        public int IdentifiantLdap { get; set; }
        
        public int Identifiant { get; set; }

        public string? NomUtilisateur { get; set; }

        public string? Nom { get; set; }
        
        public string? Prenom { get; set; }

        public string? Email { get; set; }

        public string? TelephoneFixe { get; set; }

        public string? TelephoneMobile { get; set; }

        public string? Fonction { get; set; }

        /// <summary>
        /// Typed as object, so any value can be stored; callers must check its runtime type.
        /// </summary>
        public object? Service { get; set; }

        public string? Civilite { get; set; }

        public string? DerniereConnexion { get; set; }
        
        public string? RaisonDesactivation { get; set; }
        
        public int Titre { get; set; }
    }
}
