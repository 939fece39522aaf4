/*
 * Reads the theme and the base web address from configuration and builds absolute addresses from
 * that base.
 */
using Microsoft.Extensions.Configuration;

namespace Partage.Helpers.Extensions;

public static class ConfigurationExtension
{
    public static string ObtenirTheme(this IConfiguration configuration) =>
        configuration["Parametres:Theme"];

    public static string ObtenirUrlAbsolue(this IConfiguration configuration, string uri) =>
        CombineUriToString(configuration.ObtenirUrlSocleWeb(), uri);

    /// <summary>
    /// A trailing slash is added when missing because Uri combination keeps the last base segment
    /// only when it ends with one. A base ending in /app becomes /app/, so combining it with page
    /// gives /app/page rather than /page.
    /// </summary>
    public static string ObtenirUrlSocleWeb(this IConfiguration configuration)
    {
        var uriString = configuration["Parametres:UrlSocleWeb"];

        if (!string.IsNullOrEmpty(uriString) && uriString.EndsWith('/'))
        {
            return uriString;
        }

        return uriString + "/";
    }

    /// <summary>
    /// An absolute second argument replaces the base entirely.
    /// </summary>
    private static string CombineUriToString(string baseUri, string relativeOrAbsoluteUri) =>
        new Uri(new Uri(baseUri), relativeOrAbsoluteUri).ToString();
}
