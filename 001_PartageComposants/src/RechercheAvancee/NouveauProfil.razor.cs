/*
 * Renders a MudBlazor dialog in code that asks for a profile name. The dialog closes with
 * DialogResult.Ok carrying that name, or with Cancel. The text field writes each change into
 * NomProfil at once. Pressing Enter in the field and clicking the confirm button both lead to
 * Valider, which refuses an empty name with an error snackbar and leaves the dialog open.
 * OnInitialized seeds NomProfil from the optional NomActuelDuProfil parameter, so the field opens
 * prefilled. Both closing paths go through the cascading MudDialogInstance.
 */
using MudBlazor;
using System;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Partage.Composants.Helpers;

namespace Partage.Composants.RechercheAvancee;

public class NouveauProfil : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence number is a fixed literal so Blazor's diff can match frames across
        // renders. A newly added frame needs its own new literal, not a value computed at runtime.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titre =>
        {
            titre.OpenComponent<CustomDialogTitle>(2);
            titre.AddAttribute(3, "MudDialog", MudDialog);
            // The title's close button and the cancel button both call Close, so either one yields
            // a cancelled result.
            titre.AddAttribute(4, "OnClickCloseButton", EventCallback.Factory.Create(this, Close));
            titre.CloseComponent();
        }));
        builder.AddAttribute(5, "DialogContent", (RenderFragment)(contenu =>
        {
            contenu.OpenComponent<MudTextField<string>>(6);
            // Immediate makes the field push its value on every keystroke instead of on blur, so
            // NomProfil is already current when OnKeyUp sees Enter.
            contenu.AddAttribute(7, "Immediate", true);
            contenu.AddAttribute(8, "Label", PartageResources.LabelNomProfil);
            // Limits input to 40 characters in the field only; Valider checks emptiness, not
            // length.
            contenu.AddAttribute(9, "MaxLength", 40);
            contenu.AddAttribute(10, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyUp));
            contenu.AddAttribute(11, "Value", NomProfil);
            // Assigning NomProfil here and passing it back as Value on the next render forms the
            // two-way binding.
            contenu.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, valeur => NomProfil = valeur));
            contenu.CloseComponent();
        }));
        builder.AddAttribute(13, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudItem>(14);
            actions.AddAttribute(15, "Class", "d-flex");
            actions.AddAttribute(16, "ChildContent", (RenderFragment)(boutons =>
            {
                boutons.OpenComponent<IconBouton>(17);
                boutons.AddAttribute(18, "Variant", Variant.Filled);
                boutons.AddAttribute(19, "Color", MudBlazor.Color.Primary);
                boutons.AddAttribute(20, "OnClick", EventCallback.Factory.Create(this, Valider));
                boutons.AddAttribute(21, "Type", IconBouton.TypeBouton.Succes);
                boutons.AddAttribute(22, "ChildContent", (RenderFragment)(texte => texte.AddContent(23, PartageResources.Valider)));
                boutons.CloseComponent();

                boutons.OpenComponent<IconBouton>(25);
                boutons.AddAttribute(26, "Color", MudBlazor.Color.Default);
                boutons.AddAttribute(27, "OnClick", EventCallback.Factory.Create(this, Close));
                boutons.AddAttribute(28, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                boutons.AddAttribute(29, "Type", IconBouton.TypeBouton.Neutre);
                boutons.AddAttribute(30, "ChildContent", (RenderFragment)(texte => texte.AddContent(31, PartageResources.Annuler)));
                boutons.CloseComponent();
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Supplied by the enclosing MudBlazor dialog. Close and Valider both dereference it, so the
    /// component must be shown as a dialog.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    public string NomProfil { get; set; }

    // CLOSE : CROIX EN HAUT A DROITE
    private void Close() => MudDialog.Close(DialogResult.Cancel());

    private void Valider()
    {
        if (string.IsNullOrEmpty(NomProfil))
        {
            // A null or empty name shows the error and returns without closing, so the user can
            // correct the entry.
            Snackbar.Add(PartageResources.RechercheAvanceeSnackBarErreurNewProfil, Severity.Error, configure: null, key: "");
            return;
        }

        // The entered name reaches the caller as the data of the Ok result.
        MudDialog.Close(DialogResult.Ok(NomProfil));
    }

    /// <summary>
    /// Paramètre facultatif. Permet de définir le nom actuel du profil
    /// </summary>
    [Parameter]
    public string NomActuelDuProfil { get; set; }

    /// <summary>
    /// Lorsque le champ NomActuelDuProfil n'est pas vide, alors NomProfil est égal au nom actuel du profil
    /// </summary>
    protected override void OnInitialized()
    {
        // Only a non-empty NomActuelDuProfil replaces NomProfil; otherwise NomProfil keeps
        // whatever it held, null by default.
        if (!string.IsNullOrEmpty(NomActuelDuProfil))
        {
            NomProfil = NomActuelDuProfil;
        }

        base.OnInitialized();
    }

    /// <summary>
    ///     Méthode qui redirige l'utilisateur vers Valider() lorsqu'il appuit sur la touche Entrée au sein du champ
    ///     texte.
    /// </summary>
    /// <param name="e">Argument permettant la redirection vers Valider()</param>
    public void OnKeyUp(KeyboardEventArgs e)
    {
        // Only Enter triggers validation. Other keys do nothing here, because value updates arrive
        // through ValueChanged.
        if (e.Key == "Enter")
        {
            Valider();
        }
    }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private HttpClient HttpClient { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }
}
