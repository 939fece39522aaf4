/*
 * Registers what the shared libraries need for the example client: MudBlazor, browser local and
 * session storage, Fluxor, and one HttpClient per scope whose base address is the web platform URL
 * given.
 */
using Authentification.Service;
using Authentification.Store;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Fluxor;
using Module.Core;
using Module.Core.Services;
using MudBlazor.Services;
using Partage.Composants.Certificats;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Partage.Helpers.Services;

namespace Partage.Exemple;

public static class ServicesExemple
{
    /// <summary>
    /// Services de MudBlazor, des modules Module.Core et Authentification et des deux bibliothèques, pour une session
    /// connectée au socle web à l'adresse donnée
    /// </summary>
    public static IServiceCollection AjouterServicesPartage(this IServiceCollection services, string urlSocleWeb)
    {
        services.AddMudServices();
        services.AddBlazoredLocalStorage();
        services.AddBlazoredSessionStorage();
        // Only the assembly holding AuthentificationState is scanned, so its [FeatureState] and
        // reducer methods, including the one for ConnexionAction, become known to Fluxor.
        services.AddFluxor(options => options.ScanAssemblies(typeof(AuthentificationState).Assembly));

        // Modules Module.Core et Authentification
        services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(urlSocleWeb) });
        // In Blazor WebAssembly a scope lasts as long as the app, so AuthService,
        // InitWebsocketSession and CacheSession each get one shared instance, and the session
        // token AuthService writes is the one later readers see.
        services.AddScoped<CacheSession>();
        services.AddScoped<OptionsWeb>();
        services.AddScoped<InitWebsocketSession>();
        services.AddScoped<IAuthService, AuthService>();

        // Partage.Helpers
        services.AddScoped<Partage.Helpers.Services.ProfilRecherche>();
        services.AddScoped<Partage.Helpers.Services.Utilisateur>();
        services.AddScoped<ServicesFonctions>();
        services.AddScoped<Annexes>();
        services.AddScoped<Avatar>();
        services.AddScoped<BrowserService>();
        services.AddScoped<BrowserDetectService>();
        services.AddScoped<Responsive>();
        services.AddScoped<WebsocketFactory>();

        // Partage.Composants
        services.AddScoped<ResourcesHelper>();
        services.AddScoped<CertificatService>();

        return services;
    }
}
