using Microsoft.AspNetCore.Components;
using MudBlazor;
using Partage.Composants;
using Partage.Composants.Helpers;

namespace Partage.Exemple.Modules.Dossiers;

/// <summary>
/// Action du parapheur sur les dossiers sélectionnés : toujours proposée, elle avertit s'il n'y en a aucun
/// et demande confirmation avant de les signer
/// </summary>
public class BoutonSigner : BoutonAction<Dossier>
{
    [Inject]
    private ResourcesHelper Ressources { get; set; }

    public BoutonSigner()
    {
        VerifierPresenceDossiers = false;
        Libelle = "Signer";
        Icone = Icons.Material.Filled.Draw;
    }

    public override async Task<bool> Executer()
    {
        var dossiers = DossiersSelectionnes;
        if (!await DemanderValidation("Signature", Ressources.MessageDossiersASigner(dossiers.Count)))
        {
            return false;
        }

        dossiers.ForEach(d => d.Etat = 4);
        await ViderDossiersSelectionnes();
        Snackbar.Add($"{dossiers.Count} dossier(s) signé(s)", Severity.Success);
        return true;
    }
}
