/*
 * Opens each shared dialog through the MudBlazor dialog service, as a page would, drives it inside
 * the provider from ContexteDialogues, and checks the DialogResult or value it returns. The
 * dialogs covered are: confirmation with two buttons or several, information, text entry with a
 * length limit, password entry, the custom title bar with resizing and breadcrumb, and user
 * selection from a server list. Each test calls Show first, acts on the rendered buttons and
 * fields, then awaits through Resultat. A dialog that never closes therefore fails the test after
 * five seconds instead of hanging.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Partage.Composants;
using Partage.Composants.Dialog;
using Partage.Exemple.Modules.Dialogues;
using Partage.Tests.Outils;

namespace Partage.Tests.Dialogues;

public class DialoguesTests : ContexteDialogues
{
    public DialoguesTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    /// <summary>
    /// Same lookup as Cliquer, but returns the element so a test can check its disabled attribute.
    /// Last picks the most recently rendered match.
    /// </summary>
    private IElement Bouton(string libelle) =>
        Fournisseur.WaitForElements("button").Last(b => b.TextContent.Contains(libelle, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Paragraphs of the dialog body, one per line of the message.
    /// </summary>
    private IEnumerable<string> Lignes() => Fournisseur.FindAll(".mud-dialog-content p").Select(p => p.TextContent);

    [Fact]
    public async Task ConfirmationDialog_rend_vrai_a_la_validation_et_annule_par_le_second_bouton_ou_la_croix()
    {
        var choix = ConfirmationDialog.Show(DialogService, "Suppression", "Supprimer ce dossier ?\nC'est définitif.", "Supprimer", "Garder");
        // The "\n" in the message splits it into one paragraph per line.
        Fournisseur.WaitForAssertion(() => Assert.Equal(["Supprimer ce dossier ?", "C'est définitif."], Lignes()));
        Cliquer("Supprimer");
        // Data is boxed as object, so it is compared with a boxed true.
        Assert.Equal(true, (await Resultat(choix)).Data);

        // Sans libellés, les boutons gardent Oui et Non
        choix = ConfirmationDialog.Show(DialogService, "Suppression", "Supprimer ?", "", null);
        // An empty or null label falls back to Oui and Non, and Non cancels.
        Cliquer("Non");
        Assert.True((await Resultat(choix)).Canceled);

        choix = ConfirmationDialog.Show(DialogService, "Suppression", "Supprimer ?");
        // The close cross of the title bar cancels too.
        Fournisseur.WaitForElement(".dialog-bouton-fermer").Click();
        Assert.True((await Resultat(choix)).Canceled);
    }

    [Fact]
    public async Task OkDialog_montre_le_texte_ligne_par_ligne_avec_l_icone_du_titre_et_se_ferme_par_Ok()
    {
        // Taken before opening, and compared again after closing.
        var abonnes = AbonnesTailleFenetre();
        var fin = OkDialog.Show(DialogService, "Information", "Dossier transmis.\n\nNotification envoyée.", Icons.Material.Filled.CheckCircle, Color.Success);
        // "\n\n" yields three paragraphs, the middle one empty.
        Fournisseur.WaitForAssertion(() => Assert.Equal(["Dossier transmis.", "", "Notification envoyée."], Lignes()));
        // The Color passed with the icon is applied to the title icon.
        Assert.NotNull(Fournisseur.Find(".mud-dialog-title .mud-success-text"));
        Cliquer("Ok");
        // Ok closes the dialog without cancelling it.
        Assert.False((await Resultat(fin)).Canceled);
        // Fermé, le dialog ne suit plus la taille de la fenêtre
        Fournisseur.WaitForAssertion(() => Assert.Equal(abonnes, AbonnesTailleFenetre()));
    }

    [Fact]
    public async Task MultipleConfirmationDialog_dit_quel_bouton_a_ete_choisi()
    {
        // Each call opens a new dialog and clicks one of its buttons.
        async Task<DialogResult> Choisir(string libelle)
        {
            var choix = MultipleConfirmationDialog.Show(DialogService, "Dossier", "Que faire ?",
                "Signer", Icons.Material.Filled.Draw, "Viser", Icons.Material.Filled.Visibility);
            Cliquer(libelle);
            return await Resultat(choix);
        }

        // The extra buttons are numbered from 1 in the order they were passed, and Annuler
        // cancels.
        Assert.Equal(1, (await Choisir("Signer")).Data);
        Assert.Equal(2, (await Choisir("Viser")).Data);
        Assert.True((await Choisir("Annuler")).Canceled);
    }

    [Fact]
    public async Task SaisieTexteDialog_compte_les_caracteres_et_refuse_un_texte_vide_ou_trop_long()
    {
        // LongueurMax sets the limit shown in the counter.
        var saisie = DialogService.Show<SaisieTexteDialog>("Commentaire", new DialogParameters<SaisieTexteDialog>
        {
            { x => x.ContentText, "Motif" },
            { x => x.LongueurMax, 10 },
        }).Result;
        IElement Compteur() => Fournisseur.FindAll(".mud-dialog-content p").Single(p => p.TextContent.Contains(" / "));
        void Saisir(string texte) => Fournisseur.Find("textarea").Input(texte);

        // With an empty text the counter reads "0 / 10" and Valider is disabled.
        Fournisseur.WaitForAssertion(() => Assert.Equal("0 / 10", Compteur().TextContent));
        Assert.True(Bouton("Valider").HasAttribute("disabled"));

        // Exactly ten characters is allowed, with no error colour.
        Saisir("0123456789");
        Assert.Equal("10 / 10", Compteur().TextContent);
        Assert.DoesNotContain("mud-error-text", Compteur().ClassList);
        Assert.False(Bouton("Valider").HasAttribute("disabled"));

        // Eleven characters turns the counter red and disables Valider.
        Saisir("0123456789A");
        Assert.Equal("11 / 10", Compteur().TextContent);
        Assert.Contains("mud-error-text", Compteur().ClassList);
        Assert.True(Bouton("Valider").HasAttribute("disabled"));

        // The text typed last is what the dialog returns.
        Saisir("Incomplet");
        Cliquer("Valider");
        Assert.Equal("Incomplet", (await Resultat(saisie)).Data);
    }

    [Fact]
    public async Task MotdePasseDialog_rend_le_mot_de_passe_valide_par_Entree_et_peut_l_afficher_en_clair()
    {
        var saisie = DialogService.Show<MotdePasseDialog>("Mot de passe").Result;
        // The adornment button switches the input between password and text.
        Assert.Equal("password", Fournisseur.WaitForElement("input").GetAttribute("type"));
        Fournisseur.Find(".mud-input-adornment button").Click();
        Assert.Equal("text", Fournisseur.Find("input").GetAttribute("type"));

        Fournisseur.Find("input").Input("secret");
        // Any key other than Enter leaves the dialog open.
        Fournisseur.Find("input").KeyUp(new KeyboardEventArgs { Key = "a" });
        Assert.False(saisie.IsCompleted);
        Fournisseur.Find("input").KeyUp(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("secret", (await Resultat(saisie)).Data);
    }

    [Fact]
    public async Task CustomDialogTitle_agrandit_puis_rend_la_largeur_d_origine_montre_le_fil_d_Ariane_et_ferme()
    {
        // Navigating first gives the breadcrumb a current address to build from: "Accueil", then
        // "Tableau de bord".
        Services.GetRequiredService<NavigationManager>().NavigateTo("tableau-de-bord");
        var fin = DialogService.Show<DialogueTitre>("Titre", new DialogOptions { MaxWidth = MaxWidth.Small }).Result;
        string Largeur() => Fournisseur.Find(".mud-dialog").ClassList.Single(c => c.StartsWith("mud-dialog-width-"));

        Fournisseur.WaitForAssertion(() => Assert.Equal(["Accueil", "Tableau de bord"],
            Fournisseur.FindAll(".mud-breadcrumb-item").Select(e => e.TextContent.Trim())));
        // The resize button toggles between the width given in the options and xl, so it goes back
        // to Small rather than to a fixed width.
        Assert.Equal("mud-dialog-width-sm", Largeur());
        Fournisseur.Find(".dialog-bouton-resize").Click();
        Assert.Equal("mud-dialog-width-xl", Largeur());
        Fournisseur.Find(".dialog-bouton-resize").Click();
        Assert.Equal("mud-dialog-width-sm", Largeur());
        Fournisseur.Find(".dialog-bouton-resize").Click();
        Assert.Equal("mud-dialog-width-xl", Largeur());

        // Closing from this custom title returns Data true instead of a cancelled result.
        Fournisseur.Find(".dialog-bouton-fermer").Click();
        Assert.Equal(true, (await Resultat(fin)).Data);
    }

    [Fact]
    public async Task DialogListeUtilisateurs_exclut_les_utilisateurs_deja_choisis_et_rend_les_nouveaux()
    {
        await Connecter();
        var client = Services.GetRequiredService<Partage.Helpers.Services.Utilisateur>();
        // User 1 is passed as already chosen, so only the other users of organisation 1 are
        // listed.
        var choix = DialogListeUtilisateurs.Show(DialogService, "Choisir", true, client.ObtenirUtilisateurs(1), [1]);

        var lignes = Fournisseur.WaitForElements("tr.e-row");
        // The second cell of each row holds the user's name.
        Assert.Equal(["Bernard", "Lefèvre"], lignes.Select(l => l.QuerySelectorAll("td")[1].TextContent));
        // Valider stays disabled until a row is ticked.
        Assert.True(Bouton("Valider").HasAttribute("disabled"));
        Fournisseur.FindAll("tr.e-row input.e-checkselect")[0].Change(true);
        Fournisseur.FindAll("tr.e-row input.e-checkselect")[1].Change(true);
        Cliquer("Valider");
        // Sorting the returned ids makes the check independent of the order they were ticked in.
        Assert.Equal([2, 3], (await Resultat(choix)).Order());

        // Cancelling returns null, not an empty list.
        choix = DialogListeUtilisateurs.Show(DialogService, "Choisir", false, client.ObtenirUtilisateurs(1), [2]);
        Fournisseur.WaitForElements("tr.e-row");
        Cliquer("Annuler");
        Assert.Null(await Resultat(choix));
    }
}
