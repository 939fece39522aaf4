using AssistantPoste;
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
using Partage.Exemple.Components;
using Partage.Helpers;
using Partage.Helpers.Extensions;
using Partage.Helpers.Services;
using SocleWeb;

var builder = WebApplication.CreateBuilder(args);
// Les fichiers des bibliothèques (MudBlazor, Partage.Composants) servis depuis la compilation, quel que soit l'environnement
builder.WebHost.UseStaticWebAssets();
var urlSocleWeb = builder.Configuration.ObtenirUrlSocleWeb();

// Stand-ins du socle web et de l'assistant du poste de travail, démarrés avec l'exemple (voir stubs/)
await using var socleWeb = await SocleWebFactice.DemarrerAsync(urlSocleWeb);
await using var assistantPoste = await AssistantPosteFactice.DemarrerAsync();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddBlazoredLocalStorage();
builder.Services.AddBlazoredSessionStorage();
builder.Services.AddFluxor(options => options.ScanAssemblies(typeof(AuthentificationState).Assembly));

// Modules Module.Core et Authentification
builder.Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri(urlSocleWeb) });
builder.Services.AddScoped<CacheSession>();
builder.Services.AddScoped<OptionsWeb>();
builder.Services.AddScoped<InitWebsocketSession>();
builder.Services.AddScoped<IAuthService, AuthService>();

// Partage.Helpers
builder.Services.AddScoped<Partage.Helpers.Services.ProfilRecherche>();
builder.Services.AddScoped<Partage.Helpers.Services.Utilisateur>();
builder.Services.AddScoped<ServicesFonctions>();
builder.Services.AddScoped<Annexes>();
builder.Services.AddScoped<Avatar>();
builder.Services.AddScoped<BrowserService>();
builder.Services.AddScoped<BrowserDetectService>();
builder.Services.AddScoped<Responsive>();
builder.Services.AddScoped<WebsocketFactory>();

// Partage.Composants
builder.Services.AddScoped<ResourcesHelper>();
builder.Services.AddScoped<CertificatService>();

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
