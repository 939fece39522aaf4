/*
 * Exercises the rights grid, which shows one row per functionality and one checkbox column per
 * right, and writes its changes into the Droit objects of the list it was given. Valeurs reads
 * those objects back as one string per row, so the assertions check the model and not only the
 * markup. Tableau renders the grid, then waits for the header cells and for the load indicator to
 * go before any interaction. One test toggles single cells, whole rows and whole columns; the
 * other filters by search text and checks the highlighting.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Partage.Composants.Tableau;
using Partage.Helpers.Modeles;
using Partage.Tests.Outils;

namespace Partage.Tests.AutresComposants;

public class TableauDroitsTests : ContexteComposants
{
    public TableauDroitsTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Three functionalities, all with Identifiant 1 and told apart by name. Starting rights are
    /// "X..", ".X." and "..." in the Lecture, Écriture, Suppression order.
    /// </summary>
    private readonly List<Fonctionnalite> fonctionnalites = new()
    {
        Fonction("courrier", "Courrier", true, false, false),
        Fonction("deliberations", "Délibérations", false, true, false),
        Fonction("parapheur", "Parapheur", false, false, false)
    };

    /// <summary>
    /// valeurs[i] pairs with the i-th of the three rights, so fewer than three values throws
    /// IndexOutOfRangeException. Each right's Nom is its label lowercased, e.g. "écriture".
    /// </summary>
    private static Fonctionnalite Fonction(string nom, string libelle, params bool[] valeurs) => new()
    {
        Identifiant = 1,
        Nom = nom,
        Libelle = libelle,
        Droits = new[] { "Lecture", "Écriture", "Suppression" }
            .Select((droit, i) => new Droit { Nom = droit.ToLower(), Libelle = droit, Valeur = valeurs[i] })
            .ToList()
    };

    /// <summary>
    /// Valeurs des droits, ligne par ligne ("X" accordé, "." refusé)
    /// </summary>
    private List<string> Valeurs() =>
        fonctionnalites.Select(f => string.Concat(f.Droits!.Select(d => d.Valeur ? "X" : "."))).ToList();

    private IRenderedComponent<TableauDroits> Tableau()
    {
        var cut = Render<TableauDroits>(p => p.Add(c => c.Fonctionnalites, fonctionnalites));
        // The first header is "Nature", followed by one column per right in the order of Droits.
        cut.WaitForAssertion(() => Assert.Equal(["Nature", "Lecture", "Écriture", "Suppression"],
            cut.FindAll("thead th").Select(th => th.TextContent.Trim())));
        // Fin du premier chargement : l'indicateur du tableau disparaît
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".e-spinner-pane")));
        return cut;
    }

    [Fact]
    public async Task Les_droits_se_basculent_par_case_par_ligne_et_par_entete_de_colonne()
    {
        var cut = Tableau();
        // The checked attributes first match the model row by row.
        Assert.Equal(["X..", ".X.", "..."], cut.FindAll("tbody tr").Select(tr =>
            string.Concat(tr.QuerySelectorAll("input[type=checkbox]").Select(c => c.HasAttribute("checked") ? "X" : "."))));

        // Case : seul ce droit change
        await cut.FindAll("tbody tr")[2].QuerySelectorAll("input[type=checkbox]")[1].ChangeAsync(new ChangeEventArgs { Value = true });
        // Ticking the second box of the third row changes only that right: "..." becomes ".X.".
        Assert.Equal(["X..", ".X.", ".X."], Valeurs());

        // Ligne : le premier droit de la ligne décide de la nouvelle valeur de tous ; la sélection est
        // levée, donc un second clic sur la même ligne bascule encore
        await cut.FindAll("tbody tr")[1].ClickAsync(new MouseEventArgs());
        // The second row is ".X."; its first right is unset, so every right is set, giving "XXX".
        // On the next click the first right is set, so all are cleared, giving "...".
        Assert.Equal(["X..", "XXX", ".X."], Valeurs());
        await cut.FindAll("tbody tr")[1].ClickAsync(new MouseEventArgs());
        Assert.Equal(["X..", "...", ".X."], Valeurs());

        // Entête : la valeur de la première fonctionnalité décide pour toute la colonne
        await cut.FindAll("thead th")[1].QuerySelector(".mud-grid-item")!.ClickAsync(new MouseEventArgs());
        // Header index 1 is Lecture, since index 0 is Nature. The first functionality's Lecture is
        // set, so the whole column is cleared. On the second click it is unset, so the whole
        // column is set: "X..", "X..", "XX.".
        Assert.Equal(["...", "...", ".X."], Valeurs());
        await cut.FindAll("thead th")[1].QuerySelector(".mud-grid-item")!.ClickAsync(new MouseEventArgs());
        Assert.Equal(["X..", "X..", "XX."], Valeurs());
        // The model changes at once, but the checkboxes only catch up on re-render, so the count
        // of checked boxes in that column is waited for.
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("tbody tr td:nth-child(2) input[checked]").Count));
    }

    [Fact]
    public void La_recherche_filtre_les_fonctionnalites_et_surligne_le_texte()
    {
        var cut = Tableau();

        // Typed in upper case, on purpose, into the search input inside the #droits element.
        cut.Find("#droits input").Input("COUR");

        // The filter ignores case and may apply asynchronously, so the wait is extended to five
        // seconds until only the matching row remains.
        cut.WaitForAssertion(() => Assert.Equal(["Courrier"], cut.FindAll("tbody tr td:first-child").Select(td => td.TextContent.Trim())),
            TimeSpan.FromSeconds(5));
        // The highlight keeps the casing of the row text, "Cour", not that of the typed "COUR".
        Assert.Equal("Cour", cut.Find("tbody mark").TextContent);
    }
}
