/*
 * bUnit tests of BrowserService and of the navigation and configuration extensions. Page functions
 * are answered by JSInterop setups; ContexteComposants puts interop in loose mode, so calls
 * without a setup get the default value.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Partage.Helpers;
using Partage.Helpers.Extensions;
using Partage.Helpers.Services;
using Partage.Tests.Outils;

namespace Partage.Tests.Helpers;

public class NavigateurTests : ContexteComposants
{
    public NavigateurTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    [Fact]
    public async Task La_hauteur_d_un_dialog_est_la_fenetre_moins_le_titre_les_actions_et_la_marge()
    {
        // Worked example: window 800, title 64, actions 52, margin 4, so 800 - 64 - 52 - 4 =
        // 680px.
        JSInterop.Setup<BrowserDimension>("getDimensions").SetResult(new BrowserDimension { Height = 800, Width = 1200 });
        JSInterop.Setup<BrowserDimension>("getDimensionsElement", "mud-dialog-title", "").SetResult(new BrowserDimension { Height = 64 });
        JSInterop.Setup<BrowserDimension>("getDimensionsElement", "mud-dialog-actions", "").SetResult(new BrowserDimension { Height = 52 });
        // An element that returns null counts as height 0 instead of failing the computation.
        JSInterop.Setup<BrowserDimension>("getDimensionsElement", "absente", "").SetResult(null!);
        var navigateur = Services.GetRequiredService<BrowserService>();

        // The list names further elements whose heights are subtracted; 4 is the margin.
        await DialogHelper.SetHeightDialogContent(navigateur, new List<string> { "absente" }, 4);

        var variable = JSInterop.VerifyInvoke("setVariable");
        // The result reaches the page as a CSS variable whose value ends in px.
        Assert.Equal(new object[] { DialogHelper.CssHeightDialogContent, "680px" }, variable.Arguments);
        // A null answer from the page becomes a dimension of height 0, not null.
        Assert.Equal(0, (await navigateur.GetDimensionsElement("absente")).Height);
    }

    [Fact]
    public async Task Les_questions_au_navigateur_passent_par_les_fonctions_de_page()
    {
        JSInterop.Setup<decimal>("getPourcentageElement", "barre").SetResult(40.5m);
        JSInterop.Setup<bool>("isTablet").SetResult(true);
        var navigateur = Services.GetRequiredService<BrowserService>();

        // The decimal from the page is returned as a double.
        Assert.Equal(40.5, await navigateur.GetPourcentageElement("barre"));
        Assert.True(await navigateur.IsTablet());
        // No setup for this call, so loose mode returns false.
        Assert.False(await navigateur.EstWindows());
    }

    [Fact]
    public void EstLocal_reconnait_les_adresses_de_la_machine()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();

        // bUnit's NavigationManager starts on a localhost base URI; navigating to another host
        // makes EstLocal false.
        Assert.True(navigation.EstLocal());
        navigation.NavigateTo("https://exemple.fr/dossiers");
        Assert.False(navigation.EstLocal());
    }

    [Fact]
    public void La_configuration_donne_l_adresse_du_socle_web_et_les_adresses_absolues()
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Parametres:UrlSocleWeb"] = "http://127.0.0.1:5081/socle", ["Parametres:Theme"] = "sombre" })
            .Build();

        // A trailing slash is added to the configured URL.
        Assert.Equal("http://127.0.0.1:5081/socle/", configuration.ObtenirUrlSocleWeb());
        // Relative paths are joined to the base URL after its slash.
        Assert.Equal("http://127.0.0.1:5081/socle/Avatar/Image?texte=A", configuration.ObtenirUrlAbsolue("Avatar/Image?texte=A"));
        Assert.Equal("sombre", configuration.ObtenirTheme());
    }
}
