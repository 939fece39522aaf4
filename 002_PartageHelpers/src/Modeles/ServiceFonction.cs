/*
 * Links a user to a service and a function by ids and labels. The DataMember names give each
 * property a camelCase name for serializers that honor them.
 */
using System.Runtime.Serialization;

namespace Partage.Helpers.Modeles;

public class ServiceFonction
{
    [DataMember(Name = "libelleFonction")]
    public string LibelleFonction { get; set; }

    [DataMember(Name = "identifiantUtilisateur")]
    public int IdentifiantUtilisateur { get; set; }

    [DataMember(Name = "libelleService")]
    public string LibelleService { get; set; }

    [DataMember(Name = "idService")]
    public int IdService { get; set; }

    [DataMember(Name = "idFonction")]
    public int IdFonction { get; set; }
}
