using System.Linq;
using Authentification.Modeles;
using Newtonsoft.Json;
using Partage.Composants.TableauDeBord.Modeles;

namespace Partage.Composants.Helpers
{
    public class OptionsHelper<T> where T : IOptionTableauDeBord
    {
        public static T ObtenirOptions(string nomOption, Authentification.Modeles.Authentification authentification)
        {
            return ObtenirOptions(nomOption, string.Empty, authentification);
        }

        public static T ObtenirOptions(string nomOption, string libelle, Authentification.Modeles.Authentification authentification)
        {
            // T must expose a public constructor taking (nomOption, libelle), otherwise
            // CreateInstance throws at runtime.
            T options = (T)System.Activator.CreateInstance(typeof(T), nomOption, libelle);

            // Récupérer l'option de l'utilisateur (si elle existe)
            Option? optionUtilisateur = authentification.Options.FirstOrDefault(o => o.Cle == nomOption);
            // With no saved option or a null value, the freshly built defaults are returned
            // unchanged.
            if (optionUtilisateur?.Valeur == null)
            {
                return options;
            }

            // Remplir l'objet options généré avec l'option de l'utilisateur en préservant le libelle de l'option
            var optionsStockees = JsonConvert.DeserializeObject<T>(optionUtilisateur.Valeur);
            // A JSON value of "null" deserialises to null, and the caller then keeps the built
            // defaults.
            if (optionsStockees == null) return options;
            options = optionsStockees;

            // The label is never taken from the stored JSON; the caller's libelle always wins.
            options.Libelle = libelle;
            return options;
        }
    }
}
