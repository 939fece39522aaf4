using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Partage.Helpers.Services;
using Partage.Tests.Outils;

namespace Partage.Tests.Dialogues;

/// <summary>
/// Contexte des composants avec le fournisseur de dialogues de MudBlazor : les dialogues s'ouvrent par le service
/// comme dans une page et se lisent dans le fournisseur
/// </summary>
public abstract class ContexteDialogues : ContexteComposants
{
    protected IRenderedComponent<MudDialogProvider> Fournisseur { get; }

    protected IRenderedComponent<MudSnackbarProvider> Notifications { get; }

    /// <summary>
    /// Le certificat que l'utilisateur connecté garde sur le socle web
    /// </summary>
    protected const string CertificatServeur = "Certificat d'essai de Camille Martin";

    protected IDialogService DialogService => Services.GetRequiredService<IDialogService>();

    protected ContexteDialogues(SocleWebFixture socleWeb) : base(socleWeb)
    {
        // Les dialogues calculent leur hauteur d'après celle de la fenêtre
        JSInterop.Setup<BrowserDimension>("getDimensions").SetResult(new BrowserDimension { Height = 900, Width = 1400 });
        Fournisseur = Render<MudDialogProvider>();
        Notifications = Render<MudSnackbarProvider>();
    }

    /// <summary>
    /// Clique le bouton du dialogue ouvert dont le texte contient le libellé donné
    /// </summary>
    protected void Cliquer(string libelle) =>
        Fournisseur.WaitForElements("button").Last(b => b.TextContent.Contains(libelle, StringComparison.OrdinalIgnoreCase)).Click();

    /// <summary>
    /// Attend la fin d'un appel qui attend la fermeture d'un dialogue
    /// </summary>
    protected static Task<T> Resultat<T>(Task<T> tache) => tache.WaitAsync(TimeSpan.FromSeconds(5));
}
