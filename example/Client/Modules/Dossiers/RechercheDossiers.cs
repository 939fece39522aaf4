using Newtonsoft.Json;
using Partage.Helpers.Modeles;

namespace Partage.Exemple.Modules.Dossiers;

/// <summary>
/// Recherche avancée du parapheur ; ses critères sont ceux des profils du module 1 sur le socle web
/// </summary>
public class RechercheDossiers : IRecherche
{
    public int IdProfil { get; set; }

    public bool RefreshProfils { get; set; }

    [JsonIgnore]
    public int IdPlugin => 1;

    public bool Urgent { get; set; }

    /// <summary>
    /// Texte contenu dans le libellé du dossier
    /// </summary>
    public string Objet { get; set; } = "";

    /// <summary>
    /// "MoisCourant" : dossiers créés depuis le début du mois
    /// </summary>
    public string Periode { get; set; }

    public DateTime? DateDebut { get; set; }

    public DateTime? DateFin { get; set; }

    public IRecherche Clone() => Depuis(this);

    /// <summary>
    /// La recherche d'un profil : objet JSON du socle web, recherche du module, ou aucune
    /// </summary>
    public static RechercheDossiers Depuis(object recherche) =>
        JsonConvert.DeserializeObject<RechercheDossiers>(JsonConvert.SerializeObject(recherche ?? new RechercheDossiers()));

    /// <summary>
    /// Mêmes critères, quel que soit le profil
    /// </summary>
    public bool MemesCriteres(RechercheDossiers autre) =>
        Urgent == autre.Urgent && (Objet ?? "") == (autre.Objet ?? "") && Periode == autre.Periode && DateDebut == autre.DateDebut && DateFin == autre.DateFin;

    public IEnumerable<Dossier> Filtrer(IEnumerable<Dossier> dossiers)
    {
        var debutMois = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        return dossiers.Where(d => (!Urgent || d.Urgent)
            && (string.IsNullOrEmpty(Objet) || d.Libelle.Contains(Objet, StringComparison.CurrentCultureIgnoreCase))
            && (Periode != "MoisCourant" || d.DateCreation >= debutMois)
            && (DateDebut == null || d.DateCreation >= DateDebut) && (DateFin == null || d.DateCreation <= DateFin));
    }
}
