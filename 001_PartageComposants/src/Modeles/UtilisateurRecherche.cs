/*
 * Holds a user's identifier, names, email and list of rights. Each property carries a DataMember
 * attribute with a camelCase name, for example nomUtilisateur for NomUtilisateur.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Partage.Composants.Modeles;

public class UtilisateurRecherche
{
    [DataMember(Name ="droits")]
    public List<string> Droits { get; set; }
    [DataMember(Name = "identifiant")]
    public int Identifiant { get; set; }
    [DataMember(Name = "nom")]
    public string Nom { get; set; }
    [DataMember(Name = "nomUtilisateur")]
    public string NomUtilisateur { get; set; }
    [DataMember(Name = "prenom")]
    public string Prenom { get; set; }
    [DataMember(Name = "email")]
    public string Email { get; set; }
}
