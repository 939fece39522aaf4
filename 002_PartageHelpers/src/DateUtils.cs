using Humanizer;

namespace Partage.Helpers;

/// <summary>
/// Les dates EPOCH commencent en 1970, donc on commence pour 2000
/// </summary>
public static class DateUtils
{   
    public static string DateHumanize(string date)
    {
        if (string.IsNullOrEmpty(date))
            return string.Empty;
        
        var dateConvertie = ParserEnConsiderantDateFrancaise(date);
        var culture = new System.Globalization.CultureInfo("fr-FR");
        string humanized = dateConvertie.Humanize(utcDate: false, culture: culture);

        return $"Créé {humanized} le {dateConvertie:dddd dd MMMM yyyy, HH:mm}";
    }
    
    /// <summary>
    /// Fonction pour transformer une string provenant de l'API en DateTime
    /// La date sera convertie dans le fuseau horaire Europe/Paris
    /// </summary>
    /// <param name="aDateAsString"></param>
    public static DateTime ParserEnConsiderantDateFrancaise(string aDateAsString)
    {
        if (String.IsNullOrEmpty(aDateAsString))
        {
            return new DateTime(2000, 01, 01);
        }
            
        try
        {
            var parsedDateTime = DateTime.ParseExact(aDateAsString, "dd/MM/yyyy HH:mm:ss",
                System.Globalization.CultureInfo.InvariantCulture);
            
            var parisTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Europe/Paris");
            return TimeZoneInfo.ConvertTime(parsedDateTime, parisTimeZone);
        }
        catch (Exception e)
        {
            Console.WriteLine($"Impossible de parser la date {aDateAsString} : {e}");
            return new DateTime(2000, 01, 01);
        }
    }
}
