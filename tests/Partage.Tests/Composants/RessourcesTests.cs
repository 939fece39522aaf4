/*
 * Checks French wording produced for the signed-in user and for the attachment icon. Depending on
 * which test key signs in, ResourcesHelper's confirmation messages take the feminine or masculine
 * form, and they switch between singular and plural with the folder count. The attachment icon's
 * tooltip is singular only for exactly one attachment.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Informations;
using Partage.Tests.Outils;

namespace Partage.Tests.Composants;

public class RessourcesTests : ContexteComposants
{
    public RessourcesTests(SocleWebFixture socleWeb) : base(socleWeb)
    {
    }

    [Fact]
    public async Task Les_confirmations_s_accordent_au_feminin_pour_une_utilisatrice()
    {
        // The sign-in key chooses the user whose gender drives the agreement, so ResourcesHelper
        // is resolved only after signing in.
        await Connecter("cle-camille-martin");
        var ressources = Services.GetRequiredService<ResourcesHelper>();

        Assert.Equal("Êtes-vous sûre de vouloir signer ces 3 dossiers ?", ressources.MessageDossiersASigner(3));
        Assert.Equal("Êtes-vous sûre de vouloir viser ce dossier ?", ressources.MessageDossiersAViser(1));
        // A count of zero gives the singular "ce dossier" sentence, not a plural one.
        Assert.Equal("Êtes-vous sûre de vouloir viser ce dossier ?", ressources.MessageDossiersAViser(0));
    }

    [Fact]
    public async Task Les_confirmations_restent_au_masculin_pour_un_utilisateur()
    {
        await Connecter("cle-julien-bernard");
        var ressources = Services.GetRequiredService<ResourcesHelper>();

        Assert.Equal("Êtes-vous sûr de vouloir viser ces 2 dossiers ?", ressources.MessageDossiersAViser(2));
        Assert.Equal("Êtes-vous sûr de vouloir signer ce dossier ?", ressources.MessageDossiersASigner(1));
    }

    [Fact]
    public void IconePiecesJointes_dit_une_piece_jointe_ou_le_nombre_de_pieces_jointes()
    {
        string Infobulle(int nombre) => Render<IconePiecesJointes>(p => p.Add(c => c.NombrePiecesJointes, nombre))
            .FindComponent<MudTooltip>().Instance.Text;

        Assert.Equal("1 pièce jointe", Infobulle(1));
        Assert.Equal("3 pièces jointes", Infobulle(3));
        // Zero takes the plural here, unlike the confirmation messages.
        Assert.Equal("0 pièces jointes", Infobulle(0));
    }
}
