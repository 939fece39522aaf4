using Microsoft.JSInterop;

namespace Partage.Helpers.Services
{
    public class BrowserService
    {
        private readonly IJSRuntime jsRuntime;

        /// <summary>
        ///  Débrayage de propriétés Blazor utilisateur
        /// </summary>
        public BrowserService(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Obtenir les dimensions du navigateur
        /// </summary>
        /// <returns><see cref="BrowserDimension"/></returns>
        public async Task<BrowserDimension> GetDimensions()
        {
            return await jsRuntime.InvokeAsync<BrowserDimension>("getDimensions");
        }
        
        /// <summary>
        /// Obtenir les dimensions d'un élément sur la page via le nom de sa classe CSS
        /// </summary>
        /// <param name="className">Class name de l'élément</param>
        /// <returns>BrowserDimension</returns>
        public async Task<BrowserDimension> GetDimensionsElement(string className, string container = "")
        {
            var dimension = await jsRuntime.InvokeAsync<BrowserDimension>("getDimensionsElement", className, container);

            return dimension ?? new BrowserDimension();
        }

        /// <summary>
        /// Obtenir le pourcentage d'un élément par rapport au total de la page
        /// </summary>
        /// <param name="className">Class name de l'élément</param>
        /// <returns>double ex: 40,5</returns>
        public async Task<double> GetPourcentageElement(string className)
        {
            var pourcentage = await jsRuntime.InvokeAsync<decimal>("getPourcentageElement", className);
            return (double)pourcentage;
        }

        /// <summary>
        /// Détecter si le client est une tablette
        /// </summary>
        /// <returns>Vrai ou faux</returns>
        public async Task<bool> IsTablet()
        {
            return await jsRuntime.InvokeAsync<bool>("isTablet");
        }

        /// <summary>
        /// Détecter si le client est un iPad
        /// </summary>
        /// <returns>Vrai ou faux</returns>
        public async Task<bool> IsIpad()
        {
            return await jsRuntime.InvokeAsync<bool>("isIpad");
        }

        /// <summary>
        /// Détecter si le client est un iPad Pro
        /// </summary>
        /// <returns>Vrai ou faux</returns>
        public async Task<bool> IsIpadPro()
        {
            return await jsRuntime.InvokeAsync<bool>("isIpadPro");
        }

        /// <summary>
        /// Détecter si le client est sur Windows
        /// </summary>
        /// <returns>Vrai ou faux</returns>
        public async Task<bool> EstWindows()
        {
            return await jsRuntime.InvokeAsync<bool>("EstWindows");
        }

        /// <summary>
        /// Injecter dynamiquement une variable dans l'image HTML Root
        /// ex: <HTML Root style="--nomVariable: valeur" </HTML Root>
        /// </summary>
        /// <param name="nom">Nom de la variable</param>
        /// <param name="value">Valeur de la variable</param>
        public async Task SetVariable(string nom, string value)
        {
            await jsRuntime.InvokeVoidAsync("setVariable", nom, value);
        }

        /// <summary>
        /// Calcul d'une taille pour un élément par rapport à la taille du navigateur et de divers autres éléments de la page
        /// </summary>
        /// <param name="classNamePrincipal">Class name de l'élément dont la taille est calculée</param>
        /// <param name="classNamesADeduire">Class name des éléments à déduire de la taille totale du navigateur</param>
        /// <param name="container">Container dans lequel s'applique le calcul</param>
        public async Task<int> CalculHeightElement(List<string> classNamesADeduire, int marge, string classNamePrincipal = "", string container = "")
        {
            var dimensions = string.IsNullOrEmpty(classNamePrincipal) ? 
                await GetDimensions() :
                await GetDimensionsElement(classNamePrincipal);
            
            var heightADeduire = 0;
            foreach (var classNameADeduire in classNamesADeduire)
            {
                var dimensionElement = await GetDimensionsElement(classNameADeduire, container);
                heightADeduire += dimensionElement.Height;
            }

            heightADeduire += marge;

            return dimensions.Height - heightADeduire;
        }

        /// <summary>
        /// Calcul et injection d'une taille pour un élément par rapport à la taille du navigateur et de divers autres éléments de la page
        /// </summary>
        /// <param name="classNamePrincipal">Class name de l'élément dont la taille est calculée</param>
        /// <param name="nomVariable">Nom de la variable à générer ex: "--maVariable"</param>
        /// <param name="classNamesADeduire">Class name des éléments à déduire de la taille totale du navigateur</param>
        public async Task<string> SetCssHeightVariable(string classNamePrincipal, string nomVariable, List<string> classNamesADeduire, int marge = 10)
        {
            return await SetCssHeightVariableBase(classNamePrincipal, nomVariable, classNamesADeduire, marge);
        }
        
        /// <summary>
        /// Calcul et injection d'une taille pour un élément par rapport à la taille du navigateur et de divers autres éléments de la page
        /// </summary>
        /// <param name="nomVariable">Nom de la variable à générer ex: "--maVariable"</param>
        /// <param name="classNamesADeduire">Class name des éléments à déduire de la taille totale du navigateur</param>
        public async Task<string> SetCssHeightVariable(string nomVariable, List<string> classNamesADeduire, int marge = 10, string container = "")
        {
            return await SetCssHeightVariableBase("", nomVariable, classNamesADeduire, marge, container);
        }

        private async Task<string> SetCssHeightVariableBase(string classNamePrincipal, string nomVariable, List<string> classNamesADeduire, int marge, string container = "")
        {
            var height = await CalculHeightElement(classNamesADeduire,  marge, classNamePrincipal, container);
            await SetVariable(nomVariable, $"{height}px");
            return $"{height}px";
        }
    }
}
