using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Dialog;

namespace Partage.Composants;

public partial class OkDialog : DialogBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        ChildContent = RenderContenu;
        ChildActionContent = RenderActions;
        base.BuildRenderTree(builder);
    }

    private void RenderContenu(RenderTreeBuilder builder)
    {
        // Each line of the text becomes its own MudText, and empty lines are kept as blank rows.
        foreach (var ligne in ContentText.Split("\n", StringSplitOptions.None))
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(contenu => contenu.AddContent(2, ligne)));
            builder.CloseComponent();
        }
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<IconBouton>(3);
        builder.AddComponentParameter(4, "Variant", Variant.Filled);
        builder.AddComponentParameter(5, "Libelle", "Ok");
        builder.AddComponentParameter(6, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>");
        builder.AddComponentParameter(7, "Color", Color.Primary);
        builder.AddComponentParameter(8, "Type", IconBouton.TypeBouton.Neutre);
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, OnClickOk));
        builder.CloseComponent();
    }

    private void OnClickOk()
    {
        // Closes with no data; the caller learns only that the dialog was dismissed.
        MudDialog.Close();
    }

    /// <summary>
    /// Pop la boite de dialogue peremttant a l'intilisateur d'interagir (jeu de mot mal elevé, mais impossible de resister).  
    /// </summary>
    /// <param name="dialogService">le service dialog</param>
    /// <param name="titre">le titre de la boite</param>
    /// <param name="question">le message que l'on veut transmettre a l'utlisateur</param>
    /// <param name="iconeTitre">icone a afficher dans le titre</param>
    /// <param name="couleurIconeTitre">couleur de l'icone dans le titre</param>
    /// <returns>New open dialog async.</returns>
    public static async Task<DialogResult> Show(IDialogService dialogService, string titre, string question, string? iconeTitre = null, Color? couleurIconeTitre = null)
    {
        // Backdrop clicks are disabled, so the dialog closes only through the Ok button or what
        // DialogBase adds.
        var options = new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, BackdropClick = false };
        var parameters = new DialogParameters<OkDialog>
        {
            { x => x.ContentText, question },
            { x => x.FullHeight, false },

        };

        // The icon is passed only when non-empty, so DialogBase keeps its own default otherwise.
        if (!string.IsNullOrEmpty(iconeTitre))
        {
            parameters.Add(x => x.IconeTitre, iconeTitre);
        }

        // The colour is passed only when given, leaving the DialogBase default in place for null.
        if (couleurIconeTitre.HasValue)
        {
            parameters.Add(x => x.CouleurIconeTitre, couleurIconeTitre.Value);
        }

        // Waits until the user dismisses the dialog.
        return await dialogService.Show<OkDialog>(titre, parameters, options).Result;
    }
}
