using MudBlazor;
using MudBlazor.Services;

namespace Partage.Helpers;

/// <summary>
/// Taille de l'écran d'après la fenêtre du navigateur ; tient à jour celle de <see cref="Ui"/>
/// </summary>
public class Responsive
{
    private readonly IBrowserViewportService browserViewportService;

    public Responsive(IBrowserViewportService browserViewportService)
    {
        this.browserViewportService = browserViewportService;
    }

    public async Task<bool> IsMdAndDown() =>
        Ui.IsMdAndDown(await browserViewportService.GetCurrentBrowserWindowSizeAsync());
}
