/*
 * Holds a date-range search setting and turns it into concrete start and end dates through
 * ObtenirDates. The setting is either a fixed period, with Code Periode, DateDebut and DateFin, or
 * a dynamic span counted back from today using Duree and Type. The constructor calls Reset, so a
 * new instance is dynamic with Duree 7 and Type Jours, which means the last seven days. Equals
 * treats two instances as equal when all five properties match.
 */
using System;

namespace Partage.Composants.Modeles;

public class RechercheConfigurationDate
{
    #region Constructeurs

    public RechercheConfigurationDate()
    {
        Reset();
    }

    #endregion

    #region Méthodes publiques

    /// <summary>
    ///     Test l'égalité de l'objet actuel et de celui en paramètre
    /// </summary>
    /// <param name="obj">Objet à comparer avec l'objet actuel</param>
    /// <returns>True si égaux, false sinon</returns>
    public override bool Equals(object obj)
    {
        var objComparaison = obj as RechercheConfigurationDate;

        if (objComparaison == null)
            return false;

        if (Code != objComparaison.Code)
            return false;

        if (DateDebut != objComparaison.DateDebut)
            return false;

        if (DateFin != objComparaison.DateFin)
            return false;

        if (Duree != objComparaison.Duree)
            return false;

        if (Type != objComparaison.Type)
            return false;

        return true;
    }

    public (DateTime, DateTime) ObtenirDates()
    {
        if (Code.GetValueOrDefault() == CodeDate.Periode)
        {
            // Missing bounds are filled in and written back to the properties: DateDebut becomes
            // midnight today and DateFin the current moment.
            DateDebut ??= DateTime.Today;
            DateFin ??= DateTime.Now;

            return (DateDebut.Value, DateFin.Value);
        }

        // Dynamic ranges end now and count back from midnight today. With Duree null the span is
        // zero, which gives today from midnight until now.
        var dateDebut = DateTime.Today;
        var dateFin = DateTime.Now;


        var duree = Duree?? 0;

        switch (Type)
        {
            // Aucun is handled exactly like Jours, so Duree 7 gives the seven days before midnight
            // today, up to now.
            case TypeDateDynamique.Aucun:
            case TypeDateDynamique.Jours:
                dateDebut = dateDebut.AddDays(-1 * duree);
                break;
            case TypeDateDynamique.Semaines:
                dateDebut = dateDebut.AddDays(-7 * duree);
                break;
            case TypeDateDynamique.SemainesCalendaire:
                // Calendar weeks: week 1 starts on the Monday of the week that holds January 4 of
                // the current year, and Duree picks the week number. Example: if January 4 is a
                // Thursday (4), then (4+6)%7 = 3 days back gives Monday January 1. Duree 3 then
                // yields January 15 to January 21, both at midnight.
                var jan4 = new DateTime(DateTime.Today.Year, 1, 4);
                var startOfWeek1 = jan4.AddDays(-(((int)jan4.DayOfWeek + 6) % 7));
                dateDebut = startOfWeek1.AddDays((duree - 1) * 7);
                dateFin = startOfWeek1.AddDays((duree - 1) * 7 + 6);
                break;
            case TypeDateDynamique.Mois:
                dateDebut = dateDebut.AddMonths(-1 * duree);
                break;
            // Any Type not listed above throws, and so does a null Type, because null matches no
            // case.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return (dateDebut, dateFin);
    }

    public void Reset()
    {
        Code = CodeDate.Dynamique;
        Duree = 7;
        Type = TypeDateDynamique.Jours;
    }

    public CodeDate? Code { get; set; }
    public DateTime? DateDebut { get; set; }
    public DateTime? DateFin { get; set; }
    public int? Duree { get; set; }
    public TypeDateDynamique? Type { get; set; }

    #endregion
}
