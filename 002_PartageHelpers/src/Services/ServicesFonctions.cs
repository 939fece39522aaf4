using Module.Core;
using Partage.Helpers.Modeles;
using SpanJson;

namespace Partage.Helpers.Services
{
    public class ServicesFonctions : ClientApiBase
    {
        private readonly CacheSession cacheSession;

        public ServicesFonctions(HttpClient httpClient, CacheSession cacheSession) : base(httpClient)
        {
            this.cacheSession = cacheSession;
        }

        public async Task<List<ServiceFonction>> ObtenirServicesFonctions(long identifiantOrganisation)
        {
            var cleCache = $"servicesFonctions{identifiantOrganisation}";
            var servicesFonctions = cacheSession.Obtenir<List<ServiceFonction>>(cleCache);
            if (servicesFonctions != null)
            {
                return servicesFonctions;
            }

            var response = await HttpClient.GetAsync($"api/servicesfonctions/{identifiantOrganisation}");
            // Une réponse en erreur n'est ni lue comme une liste ni gardée en cache
            response.EnsureSuccessStatusCode();

            // lecture en mode byte [] (avec préfixe /u8 sur la méthode SpanJSon.Deserialize) car beaucoup - beaucoup - plus rapide que que le mode string
            var json = await response.Content.ReadAsByteArrayAsync();

            servicesFonctions = TraitementServiceFonctions(json);
            cacheSession.Ajouter(cleCache, servicesFonctions);

            return servicesFonctions;
        }

        public async Task<List<ServiceFonction>> ObtenirServicesFonctions(long identifiantOrganisation, int idUtilisateur)
        {
            var response = await HttpClient.GetAsync($"api/servicesfonctions/{identifiantOrganisation}/utilisateur/{idUtilisateur}");
            response.EnsureSuccessStatusCode();

            // lecture en mode byte [] (avec préfixe /u8 sur la méthode SpanJSon.Deserialize) car beaucoup - beaucoup - plus rapide que que le mode string
            var json = await response.Content.ReadAsByteArrayAsync();

            return TraitementServiceFonctions(json);
        }

        private List<ServiceFonction> TraitementServiceFonctions(byte[] json)
        {
            var servicesFonctions = JsonSerializer.Generic.Utf8.Deserialize<List<ServiceFonction>>(json) ?? new List<ServiceFonction>();

            servicesFonctions.ForEach(s =>
            {
                s.LibelleService = s.IdService == -1 ? PartageHelpersResources.ServiceRacine : s.LibelleService;
            });

            return servicesFonctions;
        }
    }
}
