using MudBlazor;
using MudBlazor.Services;

namespace Partage.Helpers;

/// <summary>
/// Tailles d'écran selon les seuils de <see cref="Breakpoint"/>, d'après la dernière taille de fenêtre connue
/// </summary>
public static class Ui
{
    /// <summary>
    /// Dernière taille de fenêtre donnée ; un écran d'ordinateur tant qu'aucune n'est connue
    /// </summary>
    private static BrowserWindowSize taille = new() { Width = (int)Breakpoint.Xl, Height = (int)Breakpoint.Lg };

    /// <summary>
    /// Actualise la page ou le tableau de bord affiché
    /// </summary>
    public static Func<Task>? ActualiserLien { get; set; }

    public static bool IsSmallerThanMd() => taille.Width < (int)Breakpoint.Md;

    public static bool IsSmallerThanMd(BrowserWindowSize size)
    {
        Garder(size);
        return IsSmallerThanMd();
    }

    public static bool IsMdAndDown() => taille.Width < (int)Breakpoint.Lg;

    public static bool IsMdAndDown(BrowserWindowSize size)
    {
        Garder(size);
        return IsMdAndDown();
    }

    public static bool IsSmallerThanLg() => taille.Width < (int)Breakpoint.Lg;

    public static bool IsSmallerThanLg(BrowserWindowSize size)
    {
        Garder(size);
        return IsSmallerThanLg();
    }

    public static bool IsMdAndUp() => taille.Width >= (int)Breakpoint.Md;

    public static bool IsMdAndUp(BrowserWindowSize size)
    {
        Garder(size);
        return IsMdAndUp();
    }

    /// <summary>
    /// Téléphone : plus étroit que <see cref="Breakpoint.S"/>
    /// </summary>
    public static bool EstMobile() => taille.Width < (int)Breakpoint.S;

    /// <summary>
    /// Tablette : de <see cref="Breakpoint.S"/> à <see cref="Breakpoint.Lg"/>, tablettes haute définition comprises
    /// </summary>
    public static bool EstTablette => !EstMobile() && IsSmallerThanLg();

    /// <summary>
    /// Tablette haute définition : de <see cref="Breakpoint.Md"/> à <see cref="Breakpoint.Lg"/>
    /// </summary>
    public static bool EstTabletteHD() => IsMdAndUp() && IsSmallerThanLg();

    public static bool EstMobileOuTablette() => EstMobile() || EstTablette;

    /// <summary>
    /// Téléphone, ou fenêtre plus haute que large
    /// </summary>
    public static bool EstMobileOuPortrait() => EstMobile() || taille.Height > taille.Width;

    /// <summary>
    /// Garde la taille donnée pour les appels sans taille
    /// </summary>
    private static void Garder(BrowserWindowSize size)
    {
        taille = size ?? taille;
    }
}
