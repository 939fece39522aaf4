/*
 * Opens the certificate selection dialog and turns its outcome into either the chosen Certificat
 * or an OperationCanceledException, using a full-screen layout on mobile.
 */
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Partage.Composants.Modeles;


namespace Partage.Composants.Certificats
{
    public class CertificatService
    {
        private readonly IDialogService DialogService;

        public CertificatService(IDialogService DialogService)
        {
            this.DialogService = DialogService;
        }

        public async Task<Certificat> ChoisirCertificat()
        {

            DialogOptions options = new()
            {
                Position = DialogPosition.Center,
                BackdropClick = false,
                MaxWidth = MaxWidth.ExtraSmall
            };
            if (Partage.Helpers.Ui.EstMobile())
            {
                // On mobile the options are replaced entirely rather than modified, so
                // BackdropClick and MaxWidth return to their defaults.
                options = new()
                {
                    Position = DialogPosition.Center,
                    FullScreen = true
                };
            }
            var dialogueAvecContenu = DialogService.Show<DialogCertificats>(PartageResources.CertificatSelectionTitre, options);
            var resultat = await dialogueAvecContenu.Result;
            if (!resultat.Canceled)
            {
                if (resultat.Data is Certificat monCertificat)
                    return monCertificat;
            }



            // This is reached both on cancel and when the dialog returns data that is not a
            // Certificat, so callers must catch OperationCanceledException.
            throw new OperationCanceledException(PartageResources.CertificatSelectionAnnule);
        }

    }
}
