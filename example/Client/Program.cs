using System.Globalization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Partage.Exemple;
using Partage.Helpers.Extensions;

// Les pages de l'exemple, dans le navigateur : dates, nombres et textes des composants en français
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("fr-FR");

var builder = WebAssemblyHostBuilder.CreateDefault(args);
// Adresse du socle web, clé d'API et organisation : wwwroot/appsettings.json (Parametres)
builder.Services.AjouterServicesPartage(builder.Configuration.ObtenirUrlSocleWeb());

await builder.Build().RunAsync();
