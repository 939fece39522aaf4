/*
 * User data: ids, names, email, the function and service id lists with their text forms, and a
 * Selectionne flag. ToString shows the first name, a space, then the last name.
 */
using System.Collections.Generic;

namespace Partage.Helpers.Modeles
{
    public class Utilisateur
    {
        public string Avatar { get; set; }

        public string ChaineAssistantsDelegues { get; set; }

        public string Email { get; set; }

        public string Fonctions { get; set; }

        public int Identifiant { get; set; }

        public List<int> IdFonctions { get; set; }

        public List<int> IdServices { get; set; }

        public string Nom { get; set; }

        public string NomUtilisateur { get; set; }

        public string Prenom { get; set; }

        public bool Selectionne { get; set; }

        public string Services { get; set; }

        public int Titre { get; set; }

        public int Type { get; set; }

        public override string ToString() => $"{Prenom} {Nom}";

        public Utilisateur() { }

        /// <summary>
        /// Copies only the identifier, user name, names, email and Titre from details. Every other
        /// member keeps its default, so the id lists stay null.
        /// </summary>
        public Utilisateur(DetailsUtilisateur details)
        {
            Identifiant = details.Identifiant;
            NomUtilisateur = details.NomUtilisateur;
            Nom = details.Nom;
            Prenom = details.Prenom;
            Email = details.Email;
            Titre = details.Titre;
        }
    }
}
