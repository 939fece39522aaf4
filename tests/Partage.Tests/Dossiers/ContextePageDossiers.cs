using Authentification.Store;
using Bunit;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Newtonsoft.Json.Linq;
using Partage.Exemple.Modules.Dossiers;
using Partage.Helpers.Modeles;
using Partage.Tests.Outils;
using BrowserDimension = Partage.Helpers.Services.BrowserDimension;

namespace Partage.Tests.Dossiers;

/// <summary>
/// Contexte des tests de la page du parapheur de l'exemple (PageDossiers) : dialogues, largeur de la fenêtre, page chargée
/// </summary>
public abstract class ContextePageDossiers : ContexteComposants
{
    protected IRenderedComponent<MudDialogProvider> Dialogues { get; }

    protected ContextePageDossiers(SocleWebFixture socleWeb) : base(socleWeb)
    {
        DefaultWaitTimeout = TimeSpan.FromSeconds(5);
        Dialogues = Render<MudDialogProvider>();
        // Le libellé du nombre de sélectionnés se place dans le pied du tableau, comme dans le navigateur
        JSInterop.Setup<bool>("injectComposantLibelleSelectionneDataGrid").SetResult(true);
        JSInterop.Setup<BrowserDimension>("getDimensions").SetResult(new BrowserDimension { Height = 900, Width = 1400 });
        JSInterop.Setup<BrowserDimension>("getDimensionsElement", _ => true).SetResult(new BrowserDimension { Height = 50 });
    }

    /// <summary>
    /// Connecte l'utilisateur et affiche la page dans une fenêtre de la largeur donnée, jusqu'à ses dossiers chargés
    /// </summary>
    protected async Task<IRenderedComponent<PageDossiers>> OuvrirPage(string apiKey = "cle-camille-martin", int largeur = 1400,
        Action<ComponentParameterCollectionBuilder<PageDossiers>>? parametres = null)
    {
        await Connecter(apiKey);
        // Le cache des profils est statique : chaque page les lit sur le socle web de sa classe de tests
        Partage.Helpers.Services.ProfilRecherche.ViderCache();
        // La taille n'est donnée qu'après le premier rendu, comme le navigateur répond après coup
        var taille = JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize");
        var page = Render(parametres ?? (_ => { }));
        taille.SetResult(new BrowserWindowSize { Width = largeur, Height = 900 });
        page.WaitForState(() => !page.Instance.Chargement && page.Instance.Dossiers != null);
        // Jusqu'au dernier rendu de la mise en place : le libellé du nombre de sélectionnés du tableau, ou la liste
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(page.Instance.ModeTableau ? "#nombre-selection" : ".ligne-dossier")
            .Where(e => e.TextContent.Trim() != "")));
        return page;
    }

    /// <summary>
    /// Choisit le profil dans le filtre de la barre d'outils, comme le fait sa liste déroulante
    /// </summary>
    protected static Task ChoisirFiltre(IRenderedComponent<PageDossiers> page, int identifiant) =>
        page.InvokeAsync(() => page.FindComponent<MudAutocomplete<ProfilRecherche>>().Instance.ValueChanged
            .InvokeAsync(page.Instance.Profils.Single(p => p.Identifiant == identifiant)));

    /// <summary>
    /// La page passée en vue liste
    /// </summary>
    protected async Task<IRenderedComponent<PageDossiers>> OuvrirListe(string apiKey = "cle-julien-bernard")
    {
        var page = await OuvrirPage(apiKey);
        page.Find("button.bouton-vue-liste").Click();
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".ligne-dossier")));
        return page;
    }

    /// <summary>
    /// Numéros des dossiers affichés par le tableau, dans l'ordre
    /// </summary>
    protected static List<string> NumerosTableau(IRenderedComponent<PageDossiers> page) =>
        page.FindAll("tbody tr.e-row td:nth-child(2)").Select(c => c.TextContent.Trim()).ToList();

    /// <summary>
    /// Relit la valeur jusqu'à ce qu'elle remplisse la condition : la page et les dialogs n'attendent pas leurs
    /// enregistrements sur le socle web
    /// </summary>
    private static async Task<T> Attendre<T>(Func<Task<T>> lire, Func<T, bool> condition)
    {
        for (var essai = 0; ; essai++)
        {
            var valeur = await lire();
            if (condition(valeur) || essai == 30)
            {
                return valeur;
            }
            await Task.Delay(100);
        }
    }

    /// <summary>
    /// Les options de l'utilisateur lues par une nouvelle connexion, une fois la clé donnée enregistrée
    /// </summary>
    protected Task<Dictionary<string, string>> OptionsServeur(string apiKey, string cle) => Attendre(
        async () => (await SocleWeb.Connecter(apiKey)).GetRequiredService<IState<AuthentificationState>>().Value.Authentification
            .Options.ToDictionary(o => o.Cle, o => o.Valeur),
        options => options.ContainsKey(cle));

    /// <summary>
    /// Les profils de recherche du parapheur (module 1, état 2) sur le socle web, une fois la condition remplie
    /// </summary>
    protected Task<List<JToken>> ProfilsServeur(Func<List<JToken>, bool> condition) => Attendre(
        async () => JObject.Parse(await SocleWeb.CreerClient().GetStringAsync("Profil/ChargerProfils?etat=2&idModule=1"))["payload"]!.ToList(),
        condition);

    protected override void Dispose(bool disposing)
    {
        // Ui garde la dernière taille : on lui rend celle d'un écran d'ordinateur
        Partage.Helpers.Ui.IsSmallerThanMd(new BrowserWindowSize { Width = 1920, Height = 1280 });
        base.Dispose(disposing);
    }
}
