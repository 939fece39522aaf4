using Bunit;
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
