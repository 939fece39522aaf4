using System.Net.WebSockets;
using System.Text;
using System.Web;

namespace Partage.Helpers
{
    /// <summary>
    /// Liaison avec l'assistant du poste de travail pour une url, avec le token de la session
    /// </summary>
    public class Websocket
    {
        private const string UrlBase = "ws://localhost";

        private const int PortBase = 9550;

        private readonly string url;

        private readonly string? sessionToken;

        private readonly int nombrePorts;

        public Websocket(string url, string? sessionToken, int nombrePorts)
        {
            this.url = url;
            this.sessionToken = sessionToken;
            this.nombrePorts = nombrePorts;
        }

        /// <summary>
        /// Connexion au websocket sur le premier port qui répond
        /// </summary>
        public async Task<ClientWebSocket?> Connexion()
        {
            var paramSession = string.IsNullOrEmpty(sessionToken) ? string.Empty : $"?session={HttpUtility.UrlEncode(sessionToken)}";
            for (var port = PortBase; port < PortBase + nombrePorts; port++)
            {
                var websocket = new ClientWebSocket();
                try
                {
                    using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(5));
                    await websocket.ConnectAsync(new Uri($"{UrlBase}:{port}/{url}{paramSession}"), cancellationTokenSource.Token);
                    return websocket;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                    websocket.Dispose();
                }
            }

            return null;
        }

        /// <summary>
        /// Envoie les données et renvoie la réponse, vide si l'assistant ne répond pas
        /// </summary>
        public async Task<string> Get(string donnees = "")
        {
            using var client = await Connexion();
            var reponse = await WebsocketLegacy.Get(client, donnees);

            return reponse == null ? string.Empty : Encoding.UTF8.GetString(reponse);
        }

        /// <summary>
        /// Envoie des octets et renvoie la réponse en octets
        /// </summary>
        public async Task<byte[]?> SendBytes(byte[] donnees)
        {
            using var client = await Connexion();

            return await WebsocketLegacy.SendBytes(client, donnees);
        }
    }
}
