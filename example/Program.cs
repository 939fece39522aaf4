using System.Globalization;
using AssistantPoste;
using Partage.Exemple;
using Partage.Exemple.Components;
using Partage.Helpers.Extensions;
using SocleWeb;

// Application française : dates, nombres et textes des composants en français
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");

var builder = WebApplication.CreateBuilder(args);
// Les fichiers des bibliothèques (MudBlazor, Partage.Composants) servis depuis la compilation, quel que soit l'environnement
builder.WebHost.UseStaticWebAssets();
var urlSocleWeb = builder.Configuration.ObtenirUrlSocleWeb();

// Remplaçants du socle web et de l'assistant du poste de travail, démarrés avec l'exemple (voir stubs/)
await using var socleWeb = await SocleWebFactice.DemarrerAsync(urlSocleWeb);
await using var assistantPoste = await AssistantPosteFactice.DemarrerAsync(builder.Configuration.GetValue("Parametres:PortAssistantPoste", 9550));

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AjouterServicesPartage(urlSocleWeb);

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

app.Run();
