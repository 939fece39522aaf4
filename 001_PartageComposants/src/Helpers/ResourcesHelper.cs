using Authentification.Store;
using Fluxor;
using Module.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Partage.Composants.Helpers
{
    /// <summary>
    /// Helper permettant de mettre à jour les ressources en fonction du genre de l'utilisateur
    /// </summary>
    public class ResourcesHelper
    {
        /// <summary>
        /// Etat d'authentification permettant d'obtenir le genre de l'utilisateur
        /// </summary>
        private IState<AuthentificationState> authentificationState;

        /// <summary>
        /// Constructeur
        /// </summary>
        public ResourcesHelper(IState<AuthentificationState> authentificationState)
        {
            this.authentificationState = authentificationState;
        }

        /// <summary>
        /// Message de confirmation permettant de savoir si l'utilisateur veut valider ou rejeter un nombre de dossiers à signer
        /// </summary>
        /// <param name="nbDossiers">Nombre de dossiers que l'on tente de signer</param>
        public string MessageDossiersASigner(int nbDossiers)
        {
            // Only counts above 1 use the plural resource with the count inserted; 0 and negatives
            // fall through to the singular message.
            string message = nbDossiers > 1 ? string.Format(PartageResources.ConfirmationDossiersASigner, nbDossiers) :
                                              PartageResources.ConfirmationDossierASigner;
            return AdapterEtesVousSur(message);
        }
        
        /// <summary>
        /// Message de confirmation permettant de savoir si l'utilisateur veut valider ou rejeter un nombre de dossiers à viser
        /// </summary>
        /// <param name="nbDossiers">Nombre de dossiers que l'on tente de viser</param>
        public string MessageDossiersAViser(int nbDossiers)
        {
            string message = nbDossiers > 1 ? string.Format(PartageResources.ConfirmationDossiersAViser, nbDossiers) :
                                              PartageResources.ConfirmationDossierAViser;
            return AdapterEtesVousSur(message);
        }

        /// <summary>
        /// Permet de remplacer "Etes-vous sur" en "Etes-vous sure" si l'utilisateur est un utilisateur féminin
        /// </summary>
        /// <param name="resource">Ressource à vérifier </param>
        /// <returns>Ressource inchangée si l'utilisateur est masculin, ressource adaptée s'il est féminin</returns>
        public string AdapterEtesVousSur(string resource)
        {
             // The replacement is a plain substring swap, so it only works if the resource text
             // contains EtesVousSur exactly as written, including case and accents. Any other text
             // is returned untouched.
             return authentificationState.Value.Authentification.Utilisateur.EstFeminin() ?
                       resource.Replace(PartageResources.EtesVousSur, PartageResources.EtesVousSurFem):
                       resource;
        }
    }
}
