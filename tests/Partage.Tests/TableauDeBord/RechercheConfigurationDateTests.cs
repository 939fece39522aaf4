/*
 * Checks how RechercheConfigurationDate.ObtenirDates turns a search configuration into a start and
 * end date: dynamic durations count back from today's midnight, calendar weeks map to ISO weeks of
 * the current year, and periods return or fill in their own bounds. Each test builds a
 * configuration directly, without rendering anything.
 */
using System.Globalization;
using Partage.Composants.Modeles;

namespace Partage.Tests.TableauDeBord;

public class RechercheConfigurationDateTests
{
    /// <summary>
    /// Sets only Type and Duree, leaves every other property unset, and returns the pair that
    /// ObtenirDates computes.
    /// </summary>
    private static (DateTime, DateTime) Dates(TypeDateDynamique? type, int? duree) =>
        new RechercheConfigurationDate { Type = type, Duree = duree }.ObtenirDates();

    [Fact]
    public void Une_duree_dynamique_remonte_de_minuit_jusqu_a_maintenant_et_sans_unite_est_refusee()
    {
        // Read before the call so that the end, which is taken as the current time, can be bounded
        // between two clock readings.
        var avant = DateTime.Now;
        var (debut, fin) = Dates(TypeDateDynamique.Jours, 3);

        Assert.Equal(DateTime.Today.AddDays(-3), debut);
        Assert.InRange(fin, avant, DateTime.Now);
        Assert.Equal(DateTime.Today.AddDays(-14), Dates(TypeDateDynamique.Semaines, 2).Item1);
        Assert.Equal(DateTime.Today.AddMonths(-6), Dates(TypeDateDynamique.Mois, 6).Item1);
        // A null duration counts as zero, so the start stays at today's midnight.
        Assert.Equal(DateTime.Today, Dates(TypeDateDynamique.Jours, null).Item1);
        // Without a unit the duration cannot be applied, and ObtenirDates throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => Dates(null, 3));
    }

    [Fact]
    public void Une_semaine_calendaire_va_du_lundi_au_dimanche_de_la_semaine_iso_de_l_annee()
    {
        var annee = DateTime.Today.Year;

        // For calendar weeks, Duree is an ISO week number in the current year rather than a count
        // back from today: 10 gives Monday to Sunday of week 10.
        Assert.Equal((ISOWeek.ToDateTime(annee, 1, DayOfWeek.Monday), ISOWeek.ToDateTime(annee, 1, DayOfWeek.Sunday)),
            Dates(TypeDateDynamique.SemainesCalendaire, 1));
        Assert.Equal((ISOWeek.ToDateTime(annee, 10, DayOfWeek.Monday), ISOWeek.ToDateTime(annee, 10, DayOfWeek.Sunday)),
            Dates(TypeDateDynamique.SemainesCalendaire, 10));
    }

    [Fact]
    public void Une_periode_rend_ses_bornes_et_garde_celles_qu_elle_complete()
    {
        var periode = new RechercheConfigurationDate { Code = CodeDate.Periode, DateDebut = new DateTime(2020, 1, 1), DateFin = new DateTime(2020, 1, 31) };
        Assert.Equal((new DateTime(2020, 1, 1), new DateTime(2020, 1, 31)), periode.ObtenirDates());

        var ouverte = new RechercheConfigurationDate { Code = CodeDate.Periode };
        var (debut, fin) = ouverte.ObtenirDates();

        // An open period gets today's midnight as its start and writes both computed bounds back
        // into DateDebut and DateFin.
        Assert.Equal(DateTime.Today, debut);
        Assert.Equal((debut, fin), (ouverte.DateDebut, ouverte.DateFin));
        Assert.True(fin >= debut);
    }
}
