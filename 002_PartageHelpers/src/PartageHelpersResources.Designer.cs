namespace Partage.Helpers {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PartageHelpersResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PartageHelpersResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Partage.Helpers.PartageHelpersResources", typeof(PartageHelpersResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous sûr(e) de vouloir confirmer la mise à jour du profil ?.
        /// </summary>
        public static string ConfirmationSauvegardeProfil {
            get {
                return ResourceManager.GetString("ConfirmationSauvegardeProfil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous sûr(e) de vouloir confirmer la suppression du profil ?.
        /// </summary>
        public static string ConfirmationSuppressionProfil {
            get {
                return ResourceManager.GetString("ConfirmationSuppressionProfil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string Erreur {
            get {
                return ResourceManager.GetString("Erreur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la mise à jour du profil. Veuillez réessayer ultérieurement..
        /// </summary>
        public static string ErreurSauvegardeProfil {
            get {
                return ResourceManager.GetString("ErreurSauvegardeProfil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de la suppression du profil. Veuillez réessayer ultérieurement..
        /// </summary>
        public static string ErreurSuppressionProfil {
            get {
                return ResourceManager.GetString("ErreurSuppressionProfil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez sélectionner un filtre pour effectuer une recherche..
        /// </summary>
        public static string SelectFiltreEffectuerRecherchePersonnalisee {
            get {
                return ResourceManager.GetString("SelectFiltreEffectuerRecherchePersonnalisee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez sélectionner un filtre pour effectuer la recherche avancée..
        /// </summary>
        public static string SelectFiltreSelectionRechercheAvancee {
            get {
                return ResourceManager.GetString("SelectFiltreSelectionRechercheAvancee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez sélectionner un service en racine..
        /// </summary>
        public static string ServiceRacine {
            get {
                return ResourceManager.GetString("ServiceRacine", resourceCulture);
            }
        }
    }
}
