using AssistantPoste;
using Partage.Exemple.Components;
using Partage.Helpers.Extensions;
using SocleWeb;

var builder = WebApplication.CreateBuilder(args);
// Les fichiers des bibliothèques (MudBlazor, Partage.Composants) servis depuis la compilation, quel que soit l'environnement
builder.WebHost.UseStaticWebAssets();
var urlSocleWeb = builder.Configuration.ObtenirUrlSocleWeb();

// Remplaçants du socle web et de l'assistant du poste de travail, démarrés avec l'exemple (voir stubs/) ; le socle web
// connaît les dossiers d'exemple des pages
var dossiers = Partage.Exemple.Modules.Dossiers.Dossier.Exemples().Select(d => new Dossier { Identifiant = d.Identifiant, IdOrganisation = d.IdOrganisation, Etat = d.Etat, Objet = d.Libelle });
await using var socleWeb = await SocleWebFactice.DemarrerAsync(urlSocleWeb, dossiers: dossiers);
await using var assistantPoste = await AssistantPosteFactice.DemarrerAsync(builder.Configuration.GetValue("Parametres:PortAssistantPoste", 9550));

// Les pages s'exécutent dans le navigateur (projet Client, Blazor WebAssembly), sans rendu préalable sur le serveur
builder.Services.AddRazorComponents().AddInteractiveWebAssemblyComponents();

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveWebAssemblyRenderMode().AddAdditionalAssemblies(typeof(Routes).Assembly);

app.Run();
