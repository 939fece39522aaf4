/*
 * A modal dialog offering two caller-labelled choices plus a cancel button, built on DialogBase.
 * BuildRenderTree hands two render fragments to the base before rendering: the message lines and
 * the three buttons. Buttons 1 and 2 close the dialog with their index as result data, and the
 * third cancels it. The static Show method packs the texts and icons into parameters, opens the
 * dialog and awaits the user's choice.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Dialog;

namespace Partage.Composants;

public partial class MultipleConfirmationDialog : DialogBase
{
    [Parameter]
    public string LibelleBouton1 { get; set; }

    [Parameter]
    public string IconBouton1 { get; set; }

    [Parameter]
    public string LibelleBouton2 { get; set; }

    [Parameter]
    public string IconBouton2 { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Assigned before the base call so both fragments are already set when the base builds its
        // tree.
        ChildContent = RenderContenu;
        ChildActionContent = RenderActions;
        base.BuildRenderTree(builder);
    }

    private void RenderContenu(RenderTreeBuilder builder)
    {
        // Each "\n"-separated part becomes its own MudText, and empty parts are kept: "A\n\nB"
        // gives three lines, the middle one empty. A null ContentText throws here.
        foreach (var ligne in ContentText.Split("\n", StringSplitOptions.None))
        {
            builder.OpenComponent<MudText>(0);
            // The foreach variable is fresh on each pass, so every fragment shows its own line.
            // The same sequence numbers are valid on every pass.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(contenu => contenu.AddContent(2, ligne)));
            builder.CloseComponent();
        }
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<IconBouton>(3);
        builder.AddComponentParameter(4, "Variant", Variant.Filled);
        builder.AddComponentParameter(5, "Libelle", LibelleBouton1);
        builder.AddComponentParameter(6, "Icon", IconBouton1);
        builder.AddComponentParameter(7, "Color", Color.Primary);
        builder.AddComponentParameter(8, "Type", IconBouton.TypeBouton.Neutre);
        // Clicking this button closes the dialog with 1 as its result data.
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, () => OnClickBouton(1)));
        builder.CloseComponent();
        builder.AddMarkupContent(10, "\r\n        ");

        builder.OpenComponent<IconBouton>(11);
        builder.AddComponentParameter(12, "Variant", Variant.Filled);
        builder.AddComponentParameter(13, "Libelle", LibelleBouton2);
        builder.AddComponentParameter(14, "Icon", IconBouton2);
        builder.AddComponentParameter(15, "Color", Color.Primary);
        builder.AddComponentParameter(16, "Type", IconBouton.TypeBouton.Neutre);
        builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => OnClickBouton(2)));
        builder.CloseComponent();
        builder.AddMarkupContent(18, "\r\n        ");

        builder.OpenComponent<IconBouton>(19);
        builder.AddComponentParameter(20, "Variant", Variant.Filled);
        builder.AddComponentParameter(21, "Libelle", PartageResources.Annuler);
        builder.AddComponentParameter(22, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
        builder.AddComponentParameter(23, "Type", IconBouton.TypeBouton.Neutre);
        // Cancel yields a canceled result rather than a numeric choice.
        builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create(this, MudDialog.Cancel));
        builder.CloseComponent();
    }

    private void OnClickBouton(int indexBouton)
    {
        // The index becomes DialogResult.Data, so callers of Show tell the two choices apart by 1
        // or 2.
        MudDialog.Close(indexBouton);
    }

    /// <summary>
    /// Pop la boite de dialogue peremttant a l'intilisateur de decider, là, maintenant,
    /// du choix dans le litige présenté.
    /// </summary>
    /// <returns>DialogResult</returns>
    public static async Task<DialogResult> Show(IDialogService dialogService, string titre, string question, string libelleBouton1, string iconeBouton1, string libelleBouton2, string iconeBouton2)
    {
        // With BackdropClick off, clicking outside does not close the dialog, so only the three
        // buttons end it.
        var options = new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, BackdropClick = false };
        var parameters = new DialogParameters<MultipleConfirmationDialog>
        {
            { x => x.ContentText, question },
            { x => x.FullHeight, false },
            { x => x.LibelleBouton1, libelleBouton1 },
            { x => x.IconBouton1, iconeBouton1 },
            { x => x.LibelleBouton2, libelleBouton2 },
            { x => x.IconBouton2, iconeBouton2 }
        };

        // The Result task completes only when one of the buttons closes or cancels the dialog.
        return await dialogService.Show<MultipleConfirmationDialog>(titre, parameters, options).Result;
    }
}
