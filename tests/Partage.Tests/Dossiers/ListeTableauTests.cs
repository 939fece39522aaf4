/*
 * Tests the dossier page's list view and grid: Ctrl and Shift clicks, the paging and sort menus,
 * the selection count, grid reset, column choice, and the viewer dialog moving between dossiers.
 * List tests start from OuvrirListe, which uses a user other than the default, so the saved list
 * view does not reach the grid tests that start from OuvrirPage. Menu entries open in popovers and
 * are looked up through Popovers, while dialogs are looked up through Dialogues. Several
 * assertions check that the Shift range and the dialog arrows follow the displayed order rather
 * than the order of the loaded list.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Partage.Composants.Dialog;
using Partage.Composants.Tableau;
using Partage.Exemple.Modules.Dossiers;
using Partage.Tests.Outils;

namespace Partage.Tests.Dossiers;

public class ListeTableauTests : ContextePageDossiers
{
    public ListeTableauTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Finds the list wrapper containing the element with id dossier-N; this wrapper handles the
    /// clicks with modifier keys. Single throws if no wrapper matches or several do.
    /// </summary>
    private static IElement Ligne(IRenderedComponent<PageDossiers> page, int identifiant) =>
        page.FindAll(".elementListe").Single(e => e.QuerySelector($"#dossier-{identifiant}") != null);

    /// <summary>
    /// Ouvre le menu de la liste (Afficher, Trier) et choisit son entrée
    /// </summary>
    private void ChoisirMenu(IRenderedComponent<PageDossiers> page, string menu, string entree)
    {
        // Finds the menu activator by its text, for example "Trier".
        page.FindAll(".mud-menu-activator").First(b => b.TextContent.Contains(menu)).Click();
        // Entries appear in the popover only after a render, so the lookup and the click are
        // retried until the entry exists.
        page.WaitForAssertion(() => Popovers.FindAll(".mud-popover-open .mud-list-item").First(e => e.TextContent.Contains(entree)).Click());
    }

    [Fact]
    public async Task Dans_la_liste_ctrl_clic_copie_le_numero_maj_clic_selectionne_l_intervalle_et_tout_selectionner_compte_tout()
    {
        var page = await OuvrirListe();

        // Ctrl-click copies the number through the JS "writeToClipboard" call, whose first
        // argument is "1001", and marks the line as copied.
        Ligne(page, 1001).Click(new MouseEventArgs { CtrlKey = true });
        Assert.Equal("1001", JSInterop.VerifyInvoke("writeToClipboard").Arguments[0]);
        page.WaitForAssertion(() => Assert.Contains("(numéro copié)", page.Find("#dossier-1001").TextContent));

        page.Find("#dossier-1004 input").Change(true);
        // The checkbox on 1004 sets the range start, and Shift-click on 1013 selects every dossier
        // displayed between them, both ends included, here 1004, 1007, 1010 and 1013.
        Ligne(page, 1013).Click(new MouseEventArgs { ShiftKey = true });
        Assert.Equal([1004, 1007, 1010, 1013], page.Instance.Dossiers.Where(d => d.Selectionne).Select(d => d.Identifiant));

        // The list's select-all checkbox selects every loaded dossier, so the label reads N over
        // N.
        page.Find(".position-liste input[type=checkbox]").Change(true);
        var nombre = page.Instance.Dossiers.Count;
        page.WaitForAssertion(() => Assert.Contains($"{nombre} dossier(s) sélectionné(s) sur {nombre}", page.Markup));
    }

    [Fact]
    public async Task Dans_la_liste_triee_maj_clic_selectionne_l_intervalle_dans_l_ordre_affiche()
    {
        var page = await OuvrirListe();
        ChoisirMenu(page, "Trier", "alphabétique croissant");
        // Computes the expected order with the current culture and ignoring case. The first
        // displayed line is then checked before any selection, so the sort has rendered.
        var tries = page.Instance.Dossiers.OrderBy(d => d.Libelle, StringComparer.CurrentCultureIgnoreCase).Select(d => d.Identifiant).ToList();
        page.WaitForAssertion(() => Assert.Equal($"dossier-{tries[0]}", page.FindAll(".ligne-dossier")[0].Id));

        page.Find($"#dossier-{tries[1]} input").Change(true);
        Ligne(page, tries[3]).Click(new MouseEventArgs { ShiftKey = true });

        // Selecting sorted position 1 and Shift-clicking position 3 must select positions 1, 2 and
        // 3 (tries[1..4] excludes index 4). Both sides are ordered before comparing, because
        // Dossiers keeps the load order.
        Assert.Equal(tries[1..4].Order(), page.Instance.Dossiers.Where(d => d.Selectionne).Select(d => d.Identifiant).Order());
    }

    [Fact]
    public async Task La_liste_pagine_selon_la_taille_choisie_trie_et_montre_a_cote_le_premier_dossier_de_la_page()
    {
        var page = await OuvrirListe();
        // Uses profile 1 so that the list spans two pages of 10. The assertions on page 2 hold
        // only when the profile loads between 11 and 20 dossiers.
        await ChoisirFiltre(page, 1);
        page.WaitForAssertion(() => Assert.All(page.Instance.Dossiers, d => Assert.True(d.Urgent)));

        ChoisirMenu(page, "Afficher", "10 dossiers par page");
        page.WaitForAssertion(() => Assert.Equal(10, page.FindAll(".ligne-dossier").Count));
        ChoisirMenu(page, "Trier", "alphabétique croissant");
        var tries = page.Instance.Dossiers.OrderBy(d => d.Libelle, StringComparer.CurrentCultureIgnoreCase).Select(d => $"dossier-{d.Identifiant}").ToList();
        page.WaitForAssertion(() => Assert.Equal(tries.Take(10), page.FindAll(".ligne-dossier").Select(l => l.Id)));

        page.FindAll(".liste-dossiers-pagination button").First(b => b.TextContent.Trim() == "2").Click();

        page.WaitForAssertion(() => Assert.Equal(tries.Skip(10), page.FindAll(".ligne-dossier").Select(l => l.Id)));
        // The side viewer shows the first dossier of page 2. Its number is the sorted id with the
        // "dossier-" prefix removed, for example "dossier-1013" gives "1013".
        Assert.Contains($"n° {tries[10]["dossier-".Length..]}", page.Find("#visualisation-dossier").TextContent);
    }

    [Fact]
    public async Task Dans_le_tableau_la_selection_est_comptee_les_filtres_reinitialises_les_colonnes_choisies_et_le_dossier_ouvert()
    {
        var page = await OuvrirPage();
        var nombre = page.Instance.Dossiers.Count;

        page.FindAll("input.e-checkselect")[0].Change(true);
        page.FindAll("input.e-checkselect")[1].Change(true);
        page.WaitForAssertion(() => Assert.Equal($"2 dossier(s) sélectionné(s) sur {nombre}", page.Find("#nombre-selection").TextContent.Trim()));
        var ordre = NumerosTableau(page);
        // Sorting on the second sortable header must change the row order, so the reset below has
        // something to undo.
        page.FindAll("th.e-sortable")[1].Click();
        Assert.NotEqual(ordre, NumerosTableau(page));

        // Reset clears the selection back to 0 and brings the rows back to the order before
        // sorting.
        page.FindAll("button").First(b => b.TextContent.Contains("Réinitialiser")).Click();
        page.WaitForAssertion(() => Assert.Equal($"0 dossier(s) sélectionné(s) sur {nombre}", page.Find("#nombre-selection").TextContent.Trim()));
        Assert.Equal(ordre, NumerosTableau(page));

        page.FindAll("button").First(b => b.TextContent.Contains("Colonnes")).Click();
        var colonnes = Dialogues.WaitForElement(".mud-dialog");
        // Unchecks the Nature column in the dialog; only Valider applies the choice to the grid
        // header.
        Dialogues.FindComponents<MudCheckBox<bool>>().Single(c => c.Instance.Label == "Nature").Find("input").Change(false);
        Dialogues.FindAll("button").First(b => b.TextContent.Contains("Valider")).Click();
        page.WaitForAssertion(() => Assert.DoesNotContain("Nature", page.FindAll("thead th").Select(t => t.TextContent.Trim())));

        // The second openable cell of row 1 opens the viewer on the same Dossier instance as
        // Dossiers[1].
        page.FindAll("tbody tr.e-row")[1].QuerySelectorAll(".row-openable")[1].Click();
        Dialogues.WaitForAssertion(() => Assert.Same(page.Instance.Dossiers[1], Dialogues.FindComponent<DialogVisualisation<Dossier>>().Instance.DossierCourant));
    }

    [Fact]
    public async Task Annuler_le_choix_des_colonnes_laisse_les_colonnes_du_tableau_comme_elles_etaient()
    {
        var page = await OuvrirPage();
        page.FindAll("button").First(b => b.TextContent.Contains("Colonnes")).Click();
        Dialogues.WaitForElement(".mud-dialog");

        Dialogues.FindComponents<MudCheckBox<bool>>().Single(c => c.Instance.Label == "État").Find("input").Change(false);
        Dialogues.FindAll("button").First(b => b.TextContent.Contains("Annuler")).Click();

        Dialogues.WaitForAssertion(() => Assert.Empty(Dialogues.FindAll(".mud-dialog")));
        // Cancelling must leave the column visible in the grid's own column model, not only in the
        // rendered header.
        Assert.True(page.Instance.TableauDossiers.DefaultGrid.Columns.Single(c => c.HeaderText == "État").Visible);
    }

    [Fact]
    public async Task Le_plein_ecran_ouvre_le_dossier_montre_dans_le_dialog_qui_passe_au_suivant_au_precedent_et_se_ferme()
    {
        var page = await OuvrirListe();
        var dossiers = page.Instance.Dossiers;
        Ligne(page, dossiers[1].Identifiant).Click();
        // A plain click shows the dossier in the side viewer.
        page.WaitForAssertion(() => Assert.Contains($"n° {dossiers[1].Identifiant}", page.Find("#visualisation-dossier").TextContent));

        page.Find("#bouton-afficher-plein-ecran").Click();
        var dialog = Dialogues.WaitForComponent<DialogVisualisation<Dossier>>();
        // The dialog shows a one-based position: dossier index 1 reads "Dossier 2 sur N".
        Dialogues.WaitForAssertion(() => Assert.Contains($"Dossier 2 sur {dossiers.Count}", Dialogues.Markup));

        Dialogues.Find("#fleche-suivant").Click();
        Dialogues.WaitForAssertion(() => Assert.Same(dossiers[2], dialog.Instance.DossierCourant));
        Assert.Contains($"Dossier 3 sur {dossiers.Count}", Dialogues.Markup);
        Dialogues.Find("#fleche-precedent").Click();
        Dialogues.WaitForAssertion(() => Assert.Same(dossiers[1], dialog.Instance.DossierCourant));

        Dialogues.Find("button[aria-label=close]").Click();
        Dialogues.WaitForAssertion(() => Assert.Empty(Dialogues.FindAll(".mud-dialog")));
        // Viewing and closing must not have selected the dossier.
        Assert.False(dossiers[1].Selectionne);
    }

    [Fact]
    public async Task Le_dialog_du_dossier_passe_au_suivant_dans_l_ordre_du_tri_du_tableau()
    {
        var page = await OuvrirPage();
        page.FindAll("th.e-sortable").First(t => t.TextContent.Contains("Objet")).Click();
        // The expected order is read from the grid after sorting on Objet, not from the loaded
        // list.
        var tries = NumerosTableau(page);

        page.FindAll("tbody tr.e-row")[1].QuerySelectorAll(".row-openable")[1].Click();
        var dialog = Dialogues.WaitForComponent<DialogVisualisation<Dossier>>();
        Dialogues.WaitForElement("#fleche-suivant").Click();

        // Next after grid position 1 must be the number at grid position 2.
        Dialogues.WaitForAssertion(() => Assert.Equal(tries[2], dialog.Instance.DossierCourant.Identifiant.ToString()));
    }

    [Fact]
    public async Task Sur_une_tablette_haute_definition_le_dialog_du_dossier_montre_ses_fleches_et_sa_position()
    {
        // A 1100 px window must still show the arrows and the position in the dialog.
        var page = await OuvrirPage(largeur: 1100);

        page.FindAll("tbody tr.e-row")[1].QuerySelectorAll(".row-openable")[1].Click();

        Dialogues.WaitForAssertion(() => Assert.Contains($"Dossier 2 sur {page.Instance.Dossiers.Count}", Dialogues.Markup));
        Assert.NotNull(Dialogues.Find("#fleche-suivant"));
    }
}
