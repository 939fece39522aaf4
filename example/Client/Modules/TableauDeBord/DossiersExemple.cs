namespace Partage.Exemple.Modules.TableauDeBord;

/// <summary>
/// Dossier d'exemple compté par le tableau de bord
/// </summary>
public record DossierExemple(int Identifiant, string Etat, string Nature, DateTime DateCreation, bool Urgent);

/// <summary>
/// Dossiers d'exemple du module : un dossier toutes les 40 heures en remontant depuis maintenant
/// </summary>
public static class DossiersExemple
{
    private static readonly string[] etats = ["À signer", "À viser", "Signé", "Refusé"];
    private static readonly string[] natures = ["Arrêté", "Délibération", "Courrier"];

    public static List<DossierExemple> Entre(DateTime dateDebut, DateTime dateFin)
    {
        var maintenant = DateTime.Now;
        return Enumerable.Range(0, 40)
            .Select(i => new DossierExemple(1001 + i, etats[i % etats.Length], natures[i % natures.Length], maintenant.AddHours(-40 * i - 1), i % 7 == 0))
            .Where(d => d.DateCreation >= dateDebut && d.DateCreation.Date <= dateFin.Date)
            .ToList();
    }
}
