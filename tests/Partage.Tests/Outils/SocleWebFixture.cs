using Authentification.Service;
using Fluxor;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Partage.Exemple;
using SocleWeb;

namespace Partage.Tests.Outils;

/// <summary>
/// Le remplaçant du socle web démarré sur un port libre avec les dossiers d'exemple comme l'exemple le démarre, et les services d'une session comme l'exemple les enregistre
/// </summary>
public sealed class SocleWebFixture : IAsyncLifetime
{
    private WebApplication socleWeb = null!;

    public string Url { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        socleWeb = await SocleWebFactice.DemarrerAsync("http://127.0.0.1:0", dossiers: Partage.Exemple.Modules.Dossiers.Dossier.Exemples()
            .Select(d => new Dossier { Identifiant = d.Identifiant, IdOrganisation = d.IdOrganisation, Etat = d.Etat, Objet = d.Libelle }));
        Url = socleWeb.Urls.First() + "/";
    }

    public Task DisposeAsync() => socleWeb.DisposeAsync().AsTask();

    public HttpClient CreerClient() => new() { BaseAddress = new Uri(Url) };

    /// <summary>
    /// Ajoute les services de l'exemple et sa configuration, pointée sur ce socle web
    /// </summary>
    public IServiceCollection AjouterServices(IServiceCollection services) => services
        .AjouterServicesPartage(Url)
        .AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Parametres:UrlSocleWeb"] = Url })
            .Build());

    /// <summary>
    /// Initialise le store Fluxor des services et connecte la session avec la clé et l'organisation données
    /// </summary>
    public static async Task Connecter(IServiceProvider services, string apiKey = "cle-camille-martin", string codeOrganisation = "VALFLEURI")
    {
        await services.GetRequiredService<IStore>().InitializeAsync();
        Assert.True(await services.GetRequiredService<IAuthService>().LoginAvecApiKey(apiKey, codeOrganisation));
    }

    /// <summary>
    /// Services d'une session connectée, hors composants
    /// </summary>
    public async Task<IServiceProvider> Connecter(string apiKey = "cle-camille-martin", string codeOrganisation = "VALFLEURI")
    {
        var services = AjouterServices(new ServiceCollection()).BuildServiceProvider();
        await Connecter(services, apiKey, codeOrganisation);
        return services;
    }
}
