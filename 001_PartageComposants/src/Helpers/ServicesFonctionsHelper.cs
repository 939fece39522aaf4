/*
 * Turns a user's service and function pairs into a map from each service to its distinct
 * functions. The pairs come from a static dictionary keyed by user id, which all callers share.
 * The extension method builds the same map for a Utilisateur and also walks it to gather labels
 * and ids.
 */
using Module.Core.Modeles;
using Newtonsoft.Json;
using Partage.Helpers.Modeles;
using System.Text;

namespace Partage.Composants.Helpers
{
    public static class ServicesFonctionsHelper
    {
        /// <summary>
        /// This must be assigned before any lookup, because ContainsKey on a null dictionary
        /// throws.
        /// </summary>
        public static Dictionary<int,List<ServiceFonction>> DictionnaireServicesFonctions;
        /// <summary>
        /// Récupérer les services et fonctions d'un utilisateur
        /// </summary>
        /// <param name="identifiantUtilisateur">Identifiant de l'utilisateur</param>
        public static Dictionary<IdLibelle, List<IdLibelle>> ObtenirServicesFonctions(int identifiantUtilisateur)
        {
            Dictionary<IdLibelle, List<IdLibelle>> servicesFonctions = new();
            // An unknown user gets an empty map, not an error.
            if (!DictionnaireServicesFonctions.ContainsKey(identifiantUtilisateur))
            {
                return servicesFonctions;
            }

            foreach (ServiceFonction serviceFonction in DictionnaireServicesFonctions[identifiantUtilisateur])
            {
                IdLibelle service = new(serviceFonction.IdService, serviceFonction.LibelleService);
                // Grouping relies on IdLibelle equality. If equal pairs compare equal, (S1,F1),
                // (S1,F2), (S1,F1) give S1 mapped to [F1,F2].
                if (!servicesFonctions.ContainsKey(service))
                {
                    servicesFonctions.Add(service, []);
                }
                IdLibelle fonction = new(serviceFonction.IdFonction, serviceFonction.LibelleFonction);
                // Stops a function from being listed twice under the same service.
                if (!servicesFonctions[service].Contains(fonction))
                {
                    servicesFonctions[service].Add(fonction);
                }
            }
            return servicesFonctions;
        }

        /// <summary>
        /// Récupérer les services et fonctions d'un utilisateur
        /// </summary>
        public static Dictionary<IdLibelle, List<IdLibelle>> FonctionsParServiceDictionary(this Utilisateur utilisateur)
        {
            Dictionary<IdLibelle, List<IdLibelle>> servicesFonctions = ObtenirServicesFonctions(utilisateur.Identifiant);

            StringBuilder sbLibelleServices = new();
            StringBuilder sbLibelleFonctions = new();
            List<int> idLoginServices = new();
            List<int> idLoginFonctions = new();
            foreach (KeyValuePair<IdLibelle, List<IdLibelle>> serviceFonctions in servicesFonctions)
            {
                // Empty labels are skipped, and ';' goes only between entries, so labels A and B
                // give "A;B".
                if (!string.IsNullOrEmpty(serviceFonctions.Key.Libelle))
                {
                    if (sbLibelleServices.Length > 0)
                        sbLibelleServices.Append(';');
                    sbLibelleServices.Append(serviceFonctions.Key.Libelle);
                }
                // Only positive ids are collected, so 0 and negative ids are left out.
                if (serviceFonctions.Key.Identifiant > 0)
                {
                    idLoginServices.Add(serviceFonctions.Key.Identifiant);
                }

                foreach (IdLibelle idLibFonction in serviceFonctions.Value)
                {
                    if (!string.IsNullOrEmpty(idLibFonction.Libelle))
                    {
                        if (sbLibelleFonctions.Length > 0)
                            sbLibelleFonctions.Append(';');
                        sbLibelleFonctions.Append(idLibFonction.Libelle);
                    }
                    if (idLibFonction.Identifiant > 0)
                    {
                        idLoginFonctions.Add(idLibFonction.Identifiant);
                    }
                }
            }

            return servicesFonctions;
        }
    }
}
