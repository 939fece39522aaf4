using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Authentification.Store;
using Bunit;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using Partage.Composants.TableauDeBord;
using Partage.Exemple.Modules.TableauDeBord;
using Partage.Tests.Outils;

namespace Partage.Tests.TableauDeBord;

/// <summary>
/// Le tableau de bord du parapheur de l'exemple, affiché pour un utilisateur connecté, avec le stockage local du
/// navigateur tenu par l'interop JS de bUnit
/// </summary>
public abstract class ContexteTableauDeBord : ContexteComposants
{
    protected const string CleFiltre = "parapheur-tableau-de-bord-recherche-date";

    protected ContexteTableauDeBord(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Connecte l'utilisateur, donne le filtre gardé pour le module s'il y en a un, et attend les blocs chargés
    /// </summary>
    protected async Task<IRenderedComponent<TableauDeBordExemple>> Afficher(string apiKey, string? filtreGarde = null)
    {
        await Connecter(apiKey);
        if (filtreGarde != null)
        {
            JSInterop.Setup<string>("localStorage.getItem", CleFiltre).SetResult(filtreGarde);
        }

        var cut = Render<TableauDeBordExemple>(p => p.Add(c => c.NomModule, "Parapheur"));
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll(".dashboard-drop-zone .bloc").Count));
        return cut;
    }

    /// <summary>
    /// Le texte affiché du bloc de ce titre, sans ses styles, blancs réduits : "Dossiers par état À signer 2 À viser 1..."
    /// </summary>
    protected static string Texte(IRenderedComponent<TableauDeBordExemple> cut, string titre) => Regex.Replace(string.Join(" ",
        cut.FindComponents<Bloc>().Single(b => b.Instance.Titre == titre).Find(".bloc").Descendants<IText>()
            .Where(t => t.ParentElement?.LocalName != "style").Select(t => t.Data)), @"\s+", " ").Trim();

    /// <summary>
    /// Les titres des blocs, zone par zone
    /// </summary>
    protected static string[] Titres(IRenderedComponent<TableauDeBordExemple> cut) =>
        cut.FindAll(".dashboard-drop-zone").Select(z => z.QuerySelector("h6")?.TextContent ?? "").ToArray();

    /// <summary>
    /// Le dernier filtre écrit dans le stockage local, sous sa clé
    /// </summary>
    protected string DernierFiltreGarde()
    {
        var ecriture = JSInterop.Invocations["localStorage.setItem"].Last();
        Assert.Equal(CleFiltre, ecriture.Arguments[0]);
        return (string)ecriture.Arguments[1]!;
    }

    /// <summary>
    /// L'option de l'utilisateur telle que le socle web la rend à une nouvelle connexion (l'enregistrement part sans être attendu)
    /// </summary>
    protected async Task<string?> OptionDuSocleWeb(string apiKey, string cle)
    {
        for (var essai = 0; ; essai++)
        {
            var services = await SocleWeb.Connecter(apiKey);
            var valeur = services.GetRequiredService<IState<AuthentificationState>>().Value.Authentification.Options.FirstOrDefault(o => o.Cle == cle)?.Valeur;
            if (valeur != null || essai == 50)
            {
                return valeur;
            }

            await Task.Delay(20);
        }
    }
}
