using Partage.Composants.Modeles;
using Partage.Helpers.Extensions;

namespace Partage.Composants.Helpers
{
    public static class DossierExtensions
    {
        /// <summary>
        /// Dossiers dont le numéro, le libellé ou le libellé d'état contient le texte recherché, sans tenir compte
        /// de la casse ni des accents ; tous les dossiers si le texte est vide
        /// </summary>
        public static List<TItem> Rechercher<TItem>(this List<TItem> dossiers, string recherche) where TItem : IDossier
        {
            if (string.IsNullOrWhiteSpace(recherche))
            {
                return dossiers.ToList();
            }

            var texte = recherche.Trim().SansAccent();

            return dossiers.Where(d => new[] { d.Identifiant.ToString(), d.Libelle, d.EtatLibelle }
                    .Any(valeur => valeur != null && valeur.SansAccent().Contains(texte, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }
    }
}
