using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Partage.Helpers.Extensions;

namespace Partage.Helpers
{
    [Obsolete("Utiliser la classe avec une instance de websocket à la place")]
    public class WebsocketLegacy
    {
        #region Attributs

        private const string UrlBase = "ws://localhost";

        private static string versionWebsocketDistant = default!;

        private static int portBase = 9550;

        /// <summary>
        /// Token de session
        /// </summary>
        public static string? SessionToken { get; set; }

        #endregion

        /// <summary>
        /// Connexion au websocket
        ///
        /// Il y a 5 tentatives de connexion
        /// </summary>
        /// <param name="uri">Uri du service web socket</param>
        /// <see cref="ClientWebSocket"/>
        /// <returns>Une instance du <see cref="ClientWebSocket"/></returns>
        public static async Task<ClientWebSocket?> Connexion(string uri)
        {
            var port = portBase;
            for (var i = 0; i < 5; i++)
            {
                try
                {
                    var cancellationTokenSource = new CancellationTokenSource();
                    cancellationTokenSource.CancelAfter(TimeSpan.FromSeconds(5));

                    var websocket = new ClientWebSocket();

                    var paramSession = string.Empty;
                    if (!string.IsNullOrEmpty(SessionToken))
                    {
                        var session = HttpUtility.UrlEncode(SessionToken);
                        paramSession = $"?session={session}";
                    }

                    var uriWebsocket = new Uri($"{UrlBase}:{port}/{uri}{paramSession}");
                    await websocket.ConnectAsync(uriWebsocket, cancellationTokenSource.Token);

                    if (websocket.State == WebSocketState.Open)
                    {
                        portBase = port;
                        return websocket;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }

                port++;
            }

            return null;
        }

        private static async Task<string> Get(string uri, string donnees = "")
        {
            var client = await Connexion(uri);
            var donneesBytes = await Get(client, donnees);
            if (donneesBytes == null)
            {
                return string.Empty;
            }

            return client == null ? string.Empty : Encoding.UTF8.GetString(donneesBytes);
        }

        /// <summary>
        /// Demande des données au serveur
        /// </summary>
        /// <param name="client"><see cref="ClientWebSocket"/></param>
        /// <param name="donnees">Les données à échanger avec le serveur</param>
        /// <param name="secondesTimeoutReception">Nombre de secondes attendues avant de déclarer que la réception des données est en timeout</param>
        /// <returns>Renvoi des données sous forme d'un tableau de byte[]</returns>
        public static async Task<byte[]?> Get(ClientWebSocket? client, string donnees = "", int secondesTimeoutReception = 30)
        {
            if (client == null)
            {
                return null;
            }

            if (donnees == null)
            {
                donnees = string.Empty;
            }

            try
            {
                var disposalTokenSource = new CancellationTokenSource();
                disposalTokenSource.CancelAfter(TimeSpan.FromMinutes(1));

                // Contrôle du temps de réception d'un morceau de données
                // Passé ce nombre de secondes, on considère que le websocket s'est figé
                var receiveDisposalTokenSource = new CancellationTokenSource();
                receiveDisposalTokenSource.CancelAfter(TimeSpan.FromSeconds(secondesTimeoutReception));

                ArraySegment<byte> buffer;
                if (string.IsNullOrEmpty(donnees))
                {
                    // buffer : 2048
                    // On reçoit des données au fur et à mesure
                    // donc, on initialise un tableau d'une taille suffisante

                    var octets = new byte[2048];
                    // ReSharper disable once ArrangeObjectCreationWhenTypeNotEvident
                    buffer = new ArraySegment<byte>(octets);
                }
                else
                {
                    var octets = Encoding.UTF8.GetBytes(donnees);
                    buffer = new ArraySegment<byte>(octets, 0, octets.Length);
                }

                var donneesAuFormatOctet = new List<byte[]>();

                var estMd5 = false;
                var estVersion = false;
                var estJson = false;
                var estXml = false;
                var estBooleen = false;

                await client.SendAsync(buffer, WebSocketMessageType.Text, true, disposalTokenSource.Token);

                do
                {
                    var ms = new MemoryStream();
                    try
                    {
                        // receiveBuffer : 1 048 576 octets
                        // On reçoit des données au fur et à mesure
                        // donc, on initialise un tableau d'une taille suffisante
                        var receiveBuffer = new ArraySegment<byte>(new byte[1048576]);

                        WebSocketReceiveResult result;
                        do
                        {
                            result = await client.ReceiveAsync(receiveBuffer, receiveDisposalTokenSource.Token);
                            if (buffer.Array != null && receiveBuffer.Array != null)
                            {
                                ms.Write(receiveBuffer.Array, receiveBuffer.Offset, result.Count);
                            }
                        } while (!result.EndOfMessage);

                        ms.Seek(0, SeekOrigin.Begin);
                        var donneesBytesRecues = ms.ToArray();
                        var donneesRecues = Encoding.ASCII.GetString(donneesBytesRecues);

                        // Pas la peine d'analyser des données trop volumineuses
                        if (donneesBytesRecues.Length < 40)
                        {
                            // Vérifier s'il s'agit d'un Md5
                            // Permet de savoir que l'on a atteint la fin de la réception
                            var donneesRecuesNettoyees = donneesRecues.Replace("\"", "");

                            estBooleen = donneesRecuesNettoyees.Trim().ToLower() == "true" || donneesRecuesNettoyees.Trim().ToLower() == "false";
                            estMd5 = Regex.IsMatch(donneesRecuesNettoyees, @"^[0-9a-fA-F]{32}$", RegexOptions.Compiled);
                            estVersion = Regex.IsMatch(donneesRecuesNettoyees, @"^\d+(?:\.\d+)+$", RegexOptions.Compiled);
                        }
                        else
                        {
                            estJson = donneesRecues.EstJson<List<object>>();
                            estXml = !estJson && donneesRecues.Contains("<ds:Signature");
                        }

                        if (!estMd5)
                        {
                            donneesAuFormatOctet.Add(donneesBytesRecues);
                        }
                    }
                    finally
                    {
                        await ms.DisposeAsync();
                    }
                } while (!estMd5 && !estVersion && !estJson && !estXml && !estBooleen);

                return donneesAuFormatOctet.SelectMany(x => x).ToArray();
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("WebSocket.Get() : Operation annulee : Echec de la connexion au websocket");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Envoi de données en bytes uniquement
        /// </summary>
        /// <param name="client"><see cref="ClientWebSocket"/></param>
        /// <param name="donnees">Tableau de bytes</param>
        /// <returns>Renvoie la tableau des données demandées au format tableau de bytes [ ] </returns>
        public static async Task<byte[]?> SendBytes(ClientWebSocket? client, byte[] donnees)
        {
            if (client == null)
            {
                return null;
            }

            try
            {
                var disposalTokenSource = new CancellationTokenSource();
                var buffer = new ArraySegment<byte>(donnees);
                var receiveBuffer = new ArraySegment<byte>(new byte[1048576]);

                var ms = new MemoryStream();
                try
                {
                    await client.SendAsync(buffer, WebSocketMessageType.Binary, true, disposalTokenSource.Token);

                    // On attend la réponse
                    // ReSharper disable once TooWideLocalVariableScope
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await client.ReceiveAsync(receiveBuffer, disposalTokenSource.Token);
                        if (receiveBuffer.Array != null)
                        {
                            ms.Write(receiveBuffer.Array, receiveBuffer.Offset, result.Count);
                        }
                    } while (!result.EndOfMessage);

                    ms.Seek(0, SeekOrigin.Begin);

                    return ms.ToArray();
                }
                finally
                {
                    await ms.DisposeAsync();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Vérifier que le websocket est à jour
        /// Chargement d'un fichier texte contenant la version du websocket à jour
        /// </summary>
        public static async Task<bool> VersionValide(string urlSocle)
        {
            try
            {
                var versionWebSocketLocal = await Get("Informations/ObtenirVersion");
                if (string.IsNullOrEmpty(versionWebSocketLocal))
                {
                    return false;
                }

                var distant = await VersionWebSocketDistant(urlSocle);

                return versionWebSocketLocal.Replace("\"", "") == distant;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return false;
        }

        /// <summary>
        /// Charger la version du websocket à jour
        /// </summary>
        /// <param name="urlSocle">Url du serveur (http://monsite/monappli) </param>
        /// <returns>La version retourner par le serveur</returns>
        private static async Task<string> VersionWebSocketDistant(string urlSocle)
        {
            if (!string.IsNullOrEmpty(versionWebsocketDistant))
            {
                return versionWebsocketDistant;
            }

            // Utilisation de HttpClient directement pour charger dynamiquement les données sans session
            // on n'a pas besoin de passer par le module de la dll "Module.Core"
            var client = new HttpClient();
            var url = $"{urlSocle}/App_Outils/WebsocketServeur/Windows/iXBus_Websocket.txt?rnd={DateTime.Now.Millisecond}";
            versionWebsocketDistant = await client.GetStringAsync(url);

            return versionWebsocketDistant;
        }
    }
}
