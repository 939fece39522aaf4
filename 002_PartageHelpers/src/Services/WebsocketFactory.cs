using Authentification.Service;
using Module.Core.Services;
using Websocket = Partage.Helpers.Websocket;

namespace Partage.Helpers.Services
{
    /// <summary>
    /// Fabrique un service Websocket
    /// Utiliser le token de la session en cours
    ///
    /// Le port est fonction :
    /// - du token de session
    /// - d'une fonctionnalité non connecté
    /// </summary>
    public class WebsocketFactory
    {
        protected readonly InitWebsocketSession initWebsocketSession;

        private readonly OptionsWeb optionsWeb;
        
        private int nombrePortsWebsocketAVerifier = 5;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="initWebsocketSession">Session / Token session</param>
        /// <param name="optionsWeb">Lecture des options d'appli (TConfigOptions)</param>
        public WebsocketFactory(InitWebsocketSession initWebsocketSession, OptionsWeb optionsWeb)
        {
            this.initWebsocketSession = initWebsocketSession;
            this.optionsWeb = optionsWeb;

            Init();
        }

        /// <summary>
        /// Initialisation
        /// Options
        /// </summary>
        public async void Init()
        {
            //NombrePortsWebsocketAVerifier
            if (await optionsWeb.Obtenir("NombrePortsWebsocketAVerifier") is { } nb && !string.IsNullOrEmpty(nb))
            {
                nombrePortsWebsocketAVerifier = int.TryParse(nb, out var n) ? n : 5;
            }
        }

        /// <summary>
        /// Crée un service Websocket
        /// </summary>
        public Websocket CreerWebsocket(string url)
        {
            return new Websocket(url, initWebsocketSession.SessionToken, nombrePortsWebsocketAVerifier);
        }
        
        /// <summary>
        /// Crée un service Websocket sans session
        /// </summary>
        [Obsolete("Ceci n'a de sens que pour communiquer avec les Websocket <= 1.0.11.0 et pouvoir les mettre à jour")]
        public Websocket CreerWebsocketSansSession(string url)
        {
            return new Websocket(url, null, nombrePortsWebsocketAVerifier);
        }

        /// <summary>
        /// Retourne le token de session
        /// </summary>
        /// <returns>Session Token</returns>
        public string? ObtenirSessionToken()
        {
            return initWebsocketSession.SessionToken;
        }
    }
}
