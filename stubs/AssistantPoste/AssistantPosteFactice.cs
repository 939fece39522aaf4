// Remplaçant (stand-in) en mémoire de l'assistant du poste de travail (serveur WebSocket local), pour le développement et les tests : ce n'est pas le vrai logiciel.
// Le client se connecte à ws://localhost:{port}/{chemin}?session=..., envoie un message texte et lit les réponses.
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace AssistantPoste;

public static class AssistantPosteFactice
{
    private class CertificatPoste
    {
        public string Identifiant { get; set; } = "";
        public string DelivreA { get; set; } = "";
        public string DelivrePar { get; set; } = "";
        public bool EstRevoque { get; set; }
        public string ExpireLe { get; set; } = "";
        public string NomConvivial { get; set; } = "";
        public string NumeroSerie { get; set; } = "";
        public string KeyUsages { get; set; } = "";
    }

    /// <summary>
    /// Démarre le remplaçant sur http://localhost:{port} (le port 0 prend un port libre sur 127.0.0.1, lu ensuite dans app.Urls).
    /// Arrêt : await app.StopAsync() puis await app.DisposeAsync().
    /// </summary>
    /// <param name="cheminDonnees">Dossier contenant version-assistant.txt et certificats-poste.json ; par défaut Donnees/AssistantPoste sous AppContext.BaseDirectory</param>
    public static async Task<WebApplication> DemarrerAsync(int port = 9550, string? cheminDonnees = null)
    {
        var dossier = cheminDonnees ?? Path.Combine(AppContext.BaseDirectory, "Donnees", "AssistantPoste");
        var version = File.ReadAllLines(Path.Combine(dossier, "version-assistant.txt"))
            .Select(l => l.Trim()).Last(l => l.Length > 0 && !l.StartsWith('#'));
        var lecture = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        var certificats = JsonSerializer.Deserialize<List<CertificatPoste>>(File.ReadAllText(Path.Combine(dossier, "certificats-poste.json")), lecture)!;

        // Constructeur vide : ni appsettings.json ni variables d'environnement de l'hôte
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions { ContentRootPath = dossier });
        builder.WebHost.UseKestrelCore();
        // Kestrel n'accepte le port 0 (port libre) que sur une adresse IP
        builder.WebHost.UseUrls(port == 0 ? "http://127.0.0.1:0" : $"http://localhost:{port}");

        var app = builder.Build();
        app.UseWebSockets();
        app.Run(contexte => Traiter(contexte, chemin => chemin switch
        {
            "Informations/ObtenirVersion" => $"\"{version}\"",
            "Certificats/ObtenirCertificats" => ListeCertificats(certificats),
            _ => null,
        }));

        try
        {
            await app.StartAsync();
        }
        catch
        {
            await app.DisposeAsync();
            throw;
        }
        return app;
    }

    /// <summary>Tableau JSON des certificats, au moins 40 octets pour que le client le reconnaisse comme JSON</summary>
    private static string ListeCertificats(List<CertificatPoste> certificats)
    {
        var ecriture = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        var json = JsonSerializer.Serialize(certificats.Select(c => new
        {
            c.Identifiant, c.DelivreA, c.DelivrePar, c.EstRevoque, c.ExpireLe, Local = true, c.NomConvivial, c.NumeroSerie,
            ElementLabel = c.NomConvivial,
            JsonValue = JsonSerializer.Serialize(new
            {
                Extensions = new object[] { new { Oid = "2.5.29.19", Nom = "Basic Constraints" }, new { Oid = "2.5.29.15", Nom = "Key Usage", c.KeyUsages } },
            }, ecriture),
        }), ecriture);
        return json.PadRight(40);
    }

    /// <summary>
    /// Un message texte reçoit la réponse du chemin (son contenu est ignoré : les requêtes connues n'en ont pas besoin) ;
    /// un message binaire reçoit l'empreinte MD5 des octets reçus ; un chemin inconnu ferme la connexion.
    /// </summary>
    private static async Task Traiter(HttpContext contexte, Func<string, string?> repondre)
    {
        if (!contexte.WebSockets.IsWebSocketRequest)
        {
            contexte.Response.StatusCode = StatusCodes.Status400BadRequest;
            await contexte.Response.WriteAsync("Remplaçant de l'assistant du poste : connexion WebSocket attendue.");
            return;
        }

        var chemin = (contexte.Request.Path.Value ?? "").Trim('/');
        var annulation = contexte.RequestAborted;
        using var ws = await contexte.WebSockets.AcceptWebSocketAsync();
        var tampon = new byte[1 << 20];
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                using var message = new MemoryStream();
                WebSocketReceiveResult resultat;
                do
                {
                    resultat = await ws.ReceiveAsync(tampon, annulation);
                    if (resultat.MessageType == WebSocketMessageType.Close)
                    {
                        await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, annulation);
                        return;
                    }
                    message.Write(tampon, 0, resultat.Count);
                } while (!resultat.EndOfMessage);

                var reponse = resultat.MessageType == WebSocketMessageType.Binary
                    ? Convert.ToHexStringLower(MD5.HashData(message.ToArray()))
                    : repondre(chemin);
                if (reponse == null)
                {
                    await ws.CloseAsync(WebSocketCloseStatus.PolicyViolation, $"Chemin inconnu : {chemin}", annulation);
                    return;
                }

                await ws.SendAsync(Encoding.UTF8.GetBytes(reponse), WebSocketMessageType.Text, true, annulation);
            }
        }
        catch (Exception e) when (e is WebSocketException or OperationCanceledException)
        {
            // Le client a fermé sans poignée de main de fermeture (il libère simplement sa connexion)
        }
    }
}
