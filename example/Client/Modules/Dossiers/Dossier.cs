using Partage.Composants.Modeles;

namespace Partage.Exemple.Modules.Dossiers;

/// <summary>
/// Dossier du parapheur d'exemple (module 1)
/// </summary>
public class Dossier : IDossier
{
    /// <summary>
    /// Libellés des états des dossiers du parapheur
    /// </summary>
    public static readonly Dictionary<int, string> LibellesEtats = new() { [2] = "À signer", [3] = "À viser", [4] = "Signé", [5] = "Refusé" };

    public int Identifiant { get; set; }

    public string Libelle { get; set; }

    public int Etat { get; set; }

    public string EtatLibelle => LibellesEtats[Etat];

    public bool Selectionne { get; set; }

    /// <summary>
    /// Nature de l'acte (Délibération, Arrêté...), filtrée par le paramètre NatureSuivi de l'adresse
    /// </summary>
    public string Nature { get; set; }

    public DateTime DateCreation { get; set; }

    public bool Urgent { get; set; }

    public int IdOrganisation { get; set; } = 1;

    /// <summary>
    /// Les dossiers d'exemple des deux organisations, seuls dossiers de l'exemple : la page les liste, le tableau de bord
    /// les compte et l'hôte les donne au remplaçant du socle web (api/message)
    /// </summary>
    public static List<Dossier> Exemples()
    {
        var dossiers = new List<Dossier>
        {
            new() { Identifiant = 1001, Nature = "Délibération", Libelle = "Délibération sur le budget primitif", Etat = 2, Urgent = true, DateCreation = DateTime.Today },
            new() { Identifiant = 1002, Nature = "Arrêté", Libelle = "Arrêté de voirie rue des Lilas", Etat = 3, DateCreation = DateTime.Today.AddDays(-1) },
            new() { Identifiant = 1003, Nature = "Convention", Libelle = "Convention de mutualisation des services", Etat = 2, Urgent = true, IdOrganisation = 2, DateCreation = DateTime.Today.AddDays(-2) },
        };
        string[] natures = ["Délibération", "Arrêté", "Convention", "Contrat", "Courrier"];
        string[] objets = ["du marché de Noël", "de l'école Jules Ferry", "du stade municipal", "de la médiathèque", "des jardins partagés", "du cimetière", "de la salle des fêtes"];
        for (var i = 0; i < 33; i++)
        {
            dossiers.Add(new Dossier
            {
                Identifiant = 1004 + i,
                Nature = natures[i % natures.Length],
                Libelle = $"{natures[i % natures.Length]} {objets[i % objets.Length]}",
                Etat = 2 + i % 4,
                Urgent = i % 3 == 0,
                IdOrganisation = i % 7 == 5 ? 2 : 1,
                DateCreation = DateTime.Today.AddDays(-3 * i - 3),
            });
        }

        return dossiers;
    }
}
