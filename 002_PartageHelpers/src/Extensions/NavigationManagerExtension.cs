/*
 * Adds an extension to the Blazor NavigationManager that tells whether the current page address
 * targets localhost or 127.0.0.1.
 */
using Microsoft.AspNetCore.Components;

namespace Partage.Helpers.Extensions;

public static class NavigationManagerExtension
{
    public static bool EstLocal(this NavigationManager navigation)
    {
        var uri = navigation.Uri;

        // Matching is by text prefix only, so an address with a port after the host still counts
        // as local.
        if (uri.StartsWith("https://localhost")) return true;
        if (uri.StartsWith("http://localhost")) return true;
        if (uri.StartsWith("https://127.0.0.1")) return true;
        if (uri.StartsWith("http://127.0.0.1")) return true;

        return false;
    }
}
