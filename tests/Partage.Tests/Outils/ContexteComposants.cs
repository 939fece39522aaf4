using System.Reflection;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace Partage.Tests.Outils;

/// <summary>
/// Contexte bUnit avec les services de l'exemple, pointés sur le remplaçant du socle web, et le fournisseur de
/// popovers de MudBlazor ; les fonctions de page (partage.js, MudBlazor) répondent la valeur par défaut
/// </summary>
public abstract class ContexteComposants : BunitContext, IClassFixture<SocleWebFixture>
{
    protected SocleWebFixture SocleWeb { get; }

    /// <summary>
    /// Les menus et listes déroulantes ouverts
    /// </summary>
    protected IRenderedComponent<MudPopoverProvider> Popovers { get; }

    protected ContexteComposants(SocleWebFixture socleWeb)
    {
        SocleWeb = socleWeb;
        JSInterop.Mode = JSRuntimeMode.Loose;
        socleWeb.AjouterServices(Services);
        Popovers = Render<MudPopoverProvider>();
    }

    protected Task Connecter(string apiKey = "cle-camille-martin", string codeOrganisation = "VALFLEURI") =>
        SocleWebFixture.Connecter(Services, apiKey, codeOrganisation);

    /// <summary>
    /// Le nombre d'abonnés au service de la taille de la fenêtre de MudBlazor, qui ne l'expose qu'en interne
    /// </summary>
    protected int AbonnesTailleFenetre()
    {
        var service = Services.GetRequiredService<IBrowserViewportService>();
        return (int)service.GetType().GetProperty("ObserversCount", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(service)!;
    }

    private bool libere;

    /// <summary>
    /// Des services de MudBlazor ne se libèrent qu'en asynchrone
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && !libere)
        {
            libere = true;
            DisposeAsync().AsTask().GetAwaiter().GetResult();
            return;
        }

        base.Dispose(disposing);
    }
}
