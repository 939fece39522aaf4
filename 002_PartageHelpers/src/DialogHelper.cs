using System.Collections.Generic;
using System.Threading.Tasks;
using Partage.Helpers.Services;

namespace Partage.Helpers
{
    /// <summary>
    /// Classe utilitaire permettant la gestion au bon redimentionnement des dialogs Mudblazor
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Nom de la variable CSS
        /// </summary>
        public static readonly string CssHeightDialogContent = "--height-dialog-content";

        /// <summary>
        /// Fonction qui permet de redimensionner correctement un Dialog
        /// </summary>
        /// <param name="browserService"></param>
        /// <param name="classNamesAdditionnels">Classe CSS à prendre en compte lors de la réduction de la taille</param>
        /// <param name="marge">Marge à prendre en compte</param>
        /// <param name="container">Indication du container à ajouter pour notamment les Dialogs de Evolution fonctionnelles</param>
        /// <returns></returns>
        public static Task SetHeightDialogContent(BrowserService browserService, List<string> classNamesAdditionnels = null, int marge = 10, string container = "")
        {
            var classNames = new List<string> { "mud-dialog-title", "mud-dialog-actions" };
            if (classNamesAdditionnels != null)
            {
                classNames.AddRange(classNamesAdditionnels);
            }

            return browserService.SetCssHeightVariable(CssHeightDialogContent, classNames, marge, container);
        }
    }
}
