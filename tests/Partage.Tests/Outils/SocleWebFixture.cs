using Authentification.Service;
using Authentification.Store;
using Fluxor;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Module.Core;
using Module.Core.Services;
using SocleWeb;

namespace Partage.Tests.Outils;

/// <summary>
/// Le remplaçant du socle web démarré sur un port libre, et les services d'une session connectée comme l'exemple les enregistre
/// </summary>
public sealed class SocleWebFixture : IAsyncLifetime
{
    private WebApplication socleWeb = null!;

    public string Url { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        socleWeb = await SocleWebFactice.DemarrerAsync("http://127.0.0.1:0");
        Url = socleWeb.Urls.First() + "/";
    }

    public Task DisposeAsync() => socleWeb.DisposeAsync().AsTask();

    public HttpClient CreerClient() => new() { BaseAddress = new Uri(Url) };

    /// <summary>
    /// Ajoute les services de session de l'exemple, sans connexion
    /// </summary>
    public IServiceCollection AjouterServices(IServiceCollection services) => services
        .AddFluxor(options => options.ScanAssemblies(typeof(AuthentificationState).Assembly))
        .AddScoped(_ => CreerClient())
        .AddScoped<CacheSession>()
        .AddScoped<OptionsWeb>()
        .AddScoped<InitWebsocketSession>()
        .AddScoped<IAuthService, AuthService>();

    /// <summary>
    /// Services d'une session connectée avec la clé et l'organisation données
    /// </summary>
    public async Task<IServiceProvider> Connecter(string apiKey = "cle-camille-martin", string codeOrganisation = "VALFLEURI")
    {
        var services = AjouterServices(new ServiceCollection()).BuildServiceProvider();
        await services.GetRequiredService<IStore>().InitializeAsync();
        Assert.True(await services.GetRequiredService<IAuthService>().LoginAvecApiKey(apiKey, codeOrganisation));

        return services;
    }
}
