/*
 * Fetches user lists for an organisation, optionally narrowed to one service, through the
 * inherited HttpClient, and deserializes the JSON body with Newtonsoft.Json. A non-success status
 * returns an empty list instead of throwing.
 */
using System.Net.Http.Json;
using Module.Core;
using Newtonsoft.Json;
using Partage.Helpers.Modeles;

namespace Partage.Helpers.Services
{
    /// <summary>
    /// Service dédié aux utilisateurs
    /// </summary>
    public class Utilisateur : ClientApiBase
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="httpClient">Client Web</param>
        public Utilisateur(HttpClient httpClient) : base(httpClient)
        {
        }

        public async Task<List<Modeles.Utilisateur>> ObtenirUtilisateurs(long idOrganisation)
        {
            var response = await HttpClient.GetAsync($"api/utilisateurs/{idOrganisation}");
            if (!response.IsSuccessStatusCode)
            {
                return new List<Modeles.Utilisateur>();
            }

            var json = await response.Content.ReadAsStringAsync();

            // A body holding the JSON literal null deserializes to null here; the ! only
            // suppresses the compiler warning.
            return JsonConvert.DeserializeObject<List<Modeles.Utilisateur>>(json)!;
        }

        public async Task<List<Modeles.Utilisateur>> ObtenirUtilisateurs(long idOrganisation, long? idService)
        {
            // A null idService interpolates as an empty string, so the request path ends in
            // "service/".
            var response = await HttpClient.GetAsync($"api/utilisateurs/{idOrganisation}/service/{idService}");
            if (!response.IsSuccessStatusCode)
            {
                return new List<Modeles.Utilisateur>();
            }

            var json = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<Modeles.Utilisateur>>(json)!;
        }
    }
}
