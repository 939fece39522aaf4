/*
 * A saved search profile whose Recherche holds an IRecherche instance found by plugin id among the
 * loaded types. The constructors differ in the id, Etat and Predefini values they set. Clone
 * copies the profile through JSON and then clones the typed search separately.
 */
using Newtonsoft.Json;

namespace Partage.Helpers.Modeles;

public class ProfilRecherche
{
    public int Identifiant { get; set; }

    public string Libelle { get; set; }

    public bool Predefini { get; set; }
    
    public object Recherche { get; set; }

    public int Etat { get; set; }

    public int IdPlugin { get; set; }

    public bool Prioritaire { get; set; }

    /// <summary>
    /// This flag and IsHidden below are skipped by Newtonsoft.Json, so Clone returns them as false.
    /// </summary>
    [JsonIgnore]
    public bool IsNouveau { get; set; }

    [JsonIgnore]
    public bool IsHidden { get; set; }

    public ProfilRecherche() { }

    /// <summary>
    /// Marks the profile as predefined and leaves Etat at 0.
    /// </summary>
    public ProfilRecherche(int identifiant, string libelle, int idPlugin)
    {
        Identifiant = identifiant;
        Libelle = libelle;

        Recherche = ObtenirInstanceRecherche(idPlugin);

        Predefini = true;
        IdPlugin = idPlugin;
    }

    /// <summary>
    /// Sets Identifiant to -1 and leaves Predefini false.
    /// </summary>
    public ProfilRecherche(string libelle, int etat, int idPlugin)
        : this(-1, libelle, etat, idPlugin) { }

    public ProfilRecherche(int identifiant, string libelle, int etat, int idPlugin)
    {
        Identifiant = identifiant;
        Libelle = libelle;

        Recherche = ObtenirInstanceRecherche(idPlugin);

        Etat = etat;
        IdPlugin = idPlugin;
    }

    public ProfilRecherche Clone()
    {
        var clone = JsonConvert.DeserializeObject<ProfilRecherche>(JsonConvert.SerializeObject(this));
        // Recherche est déclarée object : sans cela le clone n'en garderait qu'un objet JSON, pas la recherche typée
        clone.Recherche = Recherche is IRecherche recherche ? recherche.Clone() : clone.Recherche;
        return clone;
    }

    /// <summary>
    /// Instantiates every concrete IRecherche type in the loaded assemblies through its
    /// parameterless constructor and keeps the one whose IdPlugin matches. No match, more than one
    /// match, or any load or construction error gives null.
    /// </summary>
    private IRecherche? ObtenirInstanceRecherche(int idPlugin)
    {
        try
        {
            var typeIRecherche = typeof(IRecherche);

            var recherches = AppDomain
                .CurrentDomain.GetAssemblies()
                .SelectMany(s => s.GetTypes())
                .Where(p => p != typeIRecherche && !p.IsAbstract && typeIRecherche.IsAssignableFrom(p))
                .Select(t => (IRecherche)Activator.CreateInstance(t)!)
                .Where(t => t.IdPlugin == idPlugin);

            return recherches.SingleOrDefault();
        }
        catch (Exception)
        {
            return null;
        }
    }
}
