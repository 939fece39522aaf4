/*
 * Shows a notice that an additional local component was not detected or is out of date, with
 * buttons to download its installation procedure and its installer. Both downloads build an
 * absolute URL from configuration and pass it to the JavaScript function
 * telechargerFichierDepuisUrl. The layout comes from two helpers that take a base sequence number
 * and derive consecutive numbers from it, so callers must space their bases apart.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers.Extensions;
using static Partage.Composants.PartageResources;

namespace Partage.Composants.Certificats;

public class WebsocketIndisponible : ComponentBase
{
    /// <summary>
    /// Both icon constants are SVG markup passed unchanged to IconBouton as its Icon.
    /// </summary>
    private const string IconeDocumentation = "<path d=\"M12.96 9.12h5.28l-5.28-5.28v5.28zM6.24 2.4h7.68l5.76 5.76v11.52c0 1.060-0.86 1.92-1.92 1.92v0h-11.52c-1.060 0-1.92-0.86-1.92-1.92v0-15.36c0-1.060 0.86-1.92 1.92-1.92v0zM10.176 11.424c-0.019 0.038-0.278 1.69-2.016 4.502 0 0-3.36 1.747-2.563 3.053 0.643 1.037 2.227-0.038 3.59-2.573 0 0 1.747-0.614 4.070-0.787 0 0 3.706 1.661 4.214-0.106 0.499-1.786-2.938-1.382-3.552-1.2 0 0-1.92-1.296-2.4-3.082 0 0 1.094-3.792-0.586-3.744s-1.046 3.005-0.758 3.936zM10.954 12.423c0.029 0.010 0.451 1.162 1.814 2.362 0 0-2.237 0.442-3.254 0.864 0 0 0.96-1.661 1.44-3.226zM14.726 15.034c0.557-0.154 2.237 0.144 2.17 0.461-0.058 0.317-2.17-0.461-2.17-0.461zM7.939 16.8c-0.509 1.19-1.382 1.92-1.603 1.92s0.672-1.536 1.603-1.92zM10.954 10.147c0-0.067-0.346-2.112 0-2.064 0.518 0.077 0 1.997 0 2.064z\"/>";

    private const string IconeTelechargement = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>";

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    private async Task Telecharger()
    {
        // Appends the current millisecond (0 to 999) as rnd, so repeated downloads usually request
        // a different URL.
        var chemin = Configuration.ObtenirUrlAbsolue("App_Outils/WebSocketServeur/Windows/iXBus_WebSocket.msi?rnd=" + DateTime.Now.Millisecond);
        // The host page must define this function, because InvokeVoidAsync throws a JSException
        // when it is missing. The second argument is the file name passed along with the URL.
        await JsRuntime.InvokeVoidAsync("telechargerFichierDepuisUrl", chemin, "iXBus_WebSocket.msi");
    }

    private async Task Documentation()
    {
        // No rnd value is appended here, so the same URL is requested every time.
        var chemin = Configuration.ObtenirUrlAbsolue("App_Outils/WebSocketServeur/Windows/Documentation.pdf");
        await JsRuntime.InvokeVoidAsync("telechargerFichierDepuisUrl", chemin, "Documentation.pdf");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RendreContenu);
        builder.CloseComponent();
    }

    /// <summary>
    /// Bases 2, 10 and 18 are 8 apart because RendreTexte uses base to base+6, and the inner grid
    /// then takes 26 and 27. The widths are 11, 11 and 12 of the 12 grid columns.
    /// </summary>
    private void RendreContenu(RenderTreeBuilder grille)
    {
        RendreTexte(grille, 2, 11, Typo.h6, "Le composant additionnel n'a pas été détecté ou n'est pas à jour.");
        RendreTexte(grille, 10, 11, Typo.body1, "Ce composant permet l'accès à certaines ressources locales de l'ordinateur (accès à une clé de certificat RGS**, enregistrement d'un document sur l'ordinateur...).");
        RendreTexte(grille, 18, 12, Typo.body1, "Pour installer ou mettre à jour le composant, veuillez vous référer à la procédure ci-dessous.");

        grille.OpenComponent<MudGrid>(26);
        grille.AddAttribute(27, "ChildContent", (RenderFragment)(boutons =>
        {
            // Each button uses base to base+8, so 28 covers 28–36 and 38 covers 38–46 without
            // overlap.
            RendreBouton(boutons, 28, IconeDocumentation, "Télécharger la procédure d'installation", Documentation);
            RendreBouton(boutons, 38, IconeTelechargement, "Télécharger et installer le logiciel additionnel", Telecharger);
        }));
        grille.CloseComponent();
    }

    /// <summary>
    /// Uses sequence through sequence+6 across the item, the text component and its content, so
    /// bases passed in must be at least 7 apart.
    /// </summary>
    private static void RendreTexte(RenderTreeBuilder builder, int sequence, int largeur, Typo typo, string texte)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "xs", largeur);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(sequence + 3);
            item.AddComponentParameter(sequence + 4, "Typo", typo);
            item.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(contenu => contenu.AddContent(sequence + 6, texte)));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence through sequence+8, and xs 6 puts the two buttons side by side. It is not
    /// static because EventCallback.Factory.Create needs this component as receiver so it
    /// re-renders after the action.
    /// </summary>
    private void RendreBouton(RenderTreeBuilder builder, int sequence, string icone, string libelle, Func<Task> action)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "xs", 6);
        builder.AddComponentParameter(sequence + 2, "Style", "text-align: center; margin-top:5px;");
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<IconBouton>(sequence + 4);
            item.AddComponentParameter(sequence + 5, "Icon", icone);
            item.AddComponentParameter(sequence + 6, "Libelle", libelle);
            item.AddComponentParameter(sequence + 7, "Type", IconBouton.TypeBouton.Neutre);
            item.AddComponentParameter(sequence + 8, "OnClick", EventCallback.Factory.Create(this, action));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
