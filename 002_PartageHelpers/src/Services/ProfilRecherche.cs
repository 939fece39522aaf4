using System.Net.Http.Json;
using System.Text;
using Module.Core;
using Module.Core.Modeles;
using Newtonsoft.Json;
using Partage.Helpers.Modeles;

namespace Partage.Helpers.Services
{
    /// <summary>
    /// Gestion des profils de filtre de recherche
    /// </summary>
    public class ProfilRecherche : ClientApiBase
    {

        /// <summary>
        /// Cache des profils de recherche
        /// </summary>
        private static Dictionary<(int idModule, int etat), List<Modeles.ProfilRecherche>> Profils { get; } = new();

        /// <summary>
        /// Constructeur
        /// </summary>
        public ProfilRecherche(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// Alimenter le cache
        /// </summary>
        /// <param name="profils">Profils de recherche</param>
        public static void InitialiserCache(Dictionary<(int, int), List<Modeles.ProfilRecherche>> profils)
        {
            ViderCache();

            foreach (var entree in profils)
            {
                Profils.Add(entree.Key, entree.Value);
            }
        }

        /// <summary>
        /// Vider le cache des profils de recherche
        /// </summary>
        public static void ViderCache()
        {
            Profils.Clear();
        }

        /// <summary>
        /// Mettre à jour le profil (libellé) dans le cache
        /// </summary>
        /// <param name="profil"><see cref="Modeles.ProfilRecherche"/></param>
        public static void ActualiserCacheLibelle(Modeles.ProfilRecherche profil)
        {
            foreach (var entree in Profils)
            {
                var profilEnCache = entree.Value.FirstOrDefault(p => p.Identifiant == profil.Identifiant);
                if (profilEnCache != null)
                {
                    profilEnCache.Libelle = profil.Libelle;
                    return;
                }
            }
        }

        /// <summary>
        /// Obtenir les profils de recherche
        /// </summary>
        /// <param name="idModule">Identifiant du module</param>
        /// <param name="etat">Identifiant de l'état</param>
        public async Task<List<Modeles.ProfilRecherche>> ObtenirProfils(int idModule, int etat, bool isRechercheAvancee = false)
        {
            if (etat == 0) // ne pas charger inconnu
            {
                return new List<Modeles.ProfilRecherche>();
            }

            if (Profils.ContainsKey((idModule, etat)))
            {
                var profilsCache = Profils[(idModule, etat)];
                if (isRechercheAvancee)
                {
                    profilsCache = profilsCache.Where(p => p.Identifiant != -2).ToList();
                }

                return profilsCache;
            }

            var module = Cache.ObtenirModule(idModule);

            var response = await HttpClient.GetAsync($"Profil/ChargerProfils?etat={etat}&idModule={module.Identifiant}");
            var json = await response.Content.ReadAsStringAsync();
            var retour = response.IsSuccessStatusCode ? JsonConvert.DeserializeObject<RetourApi<List<Modeles.ProfilRecherche>?>>(json) : null;
            var profils = retour?.Payload ?? new List<Modeles.ProfilRecherche>();

            profils = profils.OrderByDescending(p => p.Prioritaire).ThenByDescending(p => p.Predefini).ToList();

            if (!profils.Any())
            {
                // On envoie un profil "Tous" si aucun autre profil
                // Ce profil n'est pas enregistré en manipulation en base
                // Il est toujours associé lors de chaque chargement d'un état
                profils.Insert(0, new Modeles.ProfilRecherche(-1, "Tous", idModule));
            }

            profils.Insert(0, new Modeles.ProfilRecherche(-2, PartageHelpersResources.SelectFiltreEffectuerRecherchePersonnalisee, module.Identifiant));
            profils.Add(new Modeles.ProfilRecherche(-3, PartageHelpersResources.SelectFiltreSelectionRechercheAvancee, module.Identifiant){IsHidden = true});

            if (!Profils.ContainsKey((idModule, etat)))
            {
                Profils.Add((idModule, etat), profils);
            }

            // Comme depuis le cache, la recherche avancée ne reçoit pas l'entrée -2
            return isRechercheAvancee ? profils.Where(p => p.Identifiant != -2).ToList() : profils;
        }

        /// <summary>
        /// Renommer un profil
        /// </summary>
        /// <param name="identifiant">Identifiant du profils</param>
        /// <param name="nom">Nouveau nom du profil</param>
        /// <returns>Vrai si tout est ok, sinon faux et message d'erreur</returns>
        public async Task<(bool success, string message)> Renommer(int identifiant, string nom)
        {
            var serialise = JsonConvert.SerializeObject(new { IdentifiantProfil = identifiant, Nom = nom });
            var content = new StringContent(serialise, Encoding.UTF8, "application/json");
            var response = await HttpClient.PostAsync("Profil/RenommerProfil", content);
            if (!response.IsSuccessStatusCode)
            {
                return (false, $"{PartageHelpersResources.Erreur} : {(int)response.StatusCode} {response.StatusCode}");
            }
            var json = await response.Content.ReadAsStringAsync();
            var retour = JsonConvert.DeserializeObject<RetourApi<string>>(json);

            return retour is {Error: true} ? (false, retour.Message) : (true, string.Empty);
        }

        /// <summary>
        /// Sauvegarder un profil de recherche
        /// </summary>
        /// <param name="profil">Le profil à sauvegarder</param>
        /// <returns>Vrai si tout est ok, sinon faux et message d'erreur à afficher à l'utilisateur</returns>
        public async Task<(bool success, string message)> SauvegarderProfil(Modeles.ProfilRecherche profil)
        {
            var profilSauvegarde = new
            {
                Profil = profil,
                Recherche = JsonConvert.SerializeObject(profil.Recherche)
            };

            var serialise = JsonConvert.SerializeObject(profilSauvegarde);
            var content = new StringContent(serialise, Encoding.UTF8, "application/json");

            var response = await HttpClient.PostAsync("Profil/SauvegarderProfil", content);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return (false, $"{PartageHelpersResources.Erreur} : {(int)response.StatusCode} {response.StatusCode}");
            }

            var json = await response.Content.ReadAsStringAsync();
            var retour = JsonConvert.DeserializeObject<RetourApi<int?>>(json);
            if (retour?.Error == true)
            {
                return (false, string.Format(PartageHelpersResources.ErreurSauvegardeProfil, profil.Libelle) + " : " + retour.Message);
            }

            if (retour is { Payload: not null })
            {
                profil.Identifiant = retour.Payload.Value;
            }

            return (true, string.Format(PartageHelpersResources.ConfirmationSauvegardeProfil, profil.Libelle));
        }

        /// <summary>
        /// Supprimer un profil
        /// </summary>
        /// <param name="profil">Le profil de recherche</param>
        /// <returns>Vrai si succés</returns>
        public async Task<(bool success, string message)> SupprimerProfil(Modeles.ProfilRecherche profil)
        {
            var post = new StringContent($"idProfil={profil.Identifiant}", Encoding.UTF8, "application/x-www-form-urlencoded");

            var response = await HttpClient.PostAsync("Profil/SupprimerProfil", post);

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return (false, PartageHelpersResources.ErreurSuppressionProfil);
            }

            ViderCache();

            return (true,  string.Format(PartageHelpersResources.ConfirmationSuppressionProfil, profil.Libelle));
        }

        /// <summary>
        /// Retourne si les profils sont déjà en cache
        /// </summary>
        public bool IsCache(int idModule, int etat)
        {
            return Profils.ContainsKey((idModule, etat));
        }
    }
}
