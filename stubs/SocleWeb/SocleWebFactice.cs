// Remplaçant (stand-in) en mémoire du serveur web du produit, pour le développement et les tests : ce n'est pas le vrai serveur.
// Une application minimale séparée, qui écoute sur l'url donnée par l'appelant et répond à partir de Donnees/donnees.json
// et des dossiers que l'appelant lui donne.
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace SocleWeb;

public static class SocleWebFactice
{
    /// <summary>
    /// Construit et démarre le remplaçant sur l'url donnée (ex. "http://127.0.0.1:5081", ou un chemin de base
    /// "http://127.0.0.1:5081/socle" ; le port 0 prend un port libre, lu ensuite dans app.Urls).
    /// Arrêt : await app.StopAsync() puis await app.DisposeAsync().
    /// </summary>
    /// <param name="cheminDonnees">Dossier contenant donnees.json et les fichiers servis ; par défaut Donnees/SocleWeb sous AppContext.BaseDirectory</param>
    /// <param name="dossiers">Dossiers des modules, connus de api/message</param>
    public static async Task<WebApplication> DemarrerAsync(string url, string? cheminDonnees = null, IEnumerable<Dossier>? dossiers = null)
    {
        var dossier = cheminDonnees ?? Path.Combine(AppContext.BaseDirectory, "Donnees", "SocleWeb");
        var magasin = Magasin.Charger(dossier);
        magasin.Dossiers.AddRange(dossiers ?? []);

        // Constructeur vide : ni appsettings.json ni variables d'environnement de l'hôte, donc seule l'url donnée compte
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions { ContentRootPath = dossier });
        builder.WebHost.UseKestrelCore();
        builder.Services.AddRoutingCore();
        builder.Services.AddCors();

        var adresse = new Uri(url);
        builder.WebHost.UseUrls(adresse.GetLeftPart(UriPartial.Authority));

        var app = builder.Build();
        if (adresse.AbsolutePath.TrimEnd('/').Length > 0)
        {
            app.UsePathBase(adresse.AbsolutePath.TrimEnd('/'));
        }
        app.UseCors(c => c.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
        app.UseRouting();

        Authentification(app, magasin);
        Profils(app, magasin);
        Annuaire(app, magasin);
        Certificats(app, magasin);
        Divers(app, magasin);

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

    private static IResult Retour(object? payload, bool erreur = false, string message = "") =>
        Results.Json(new { payload, error = erreur, message });

    private record CorpsConnexion(string? ApiKey, string? CodeOrganisation);
    private record CorpsOptions(string? ApiKey, List<Option>? Options);
    private record CorpsSauvegardeProfil(Profil? Profil, string? Recherche);
    private record CorpsRenommage(int IdentifiantProfil, string? Nom);
    private record CorpsAnnexe(int Id, string? Hash, int IdBase);

    private static void Authentification(WebApplication app, Magasin m)
    {
        app.MapPost("api/authentification/apikey", (CorpsConnexion corps) =>
        {
            lock (m)
            {
                var utilisateur = m.Utilisateurs.FirstOrDefault(u => u.ApiKey == corps.ApiKey);
                if (utilisateur == null)
                {
                    return Results.Unauthorized();
                }

                var organisation = m.OrganisationsDe(utilisateur.Identifiant)
                    .FirstOrDefault(o => string.Equals(o.Code, corps.CodeOrganisation, StringComparison.OrdinalIgnoreCase));
                if (organisation == null)
                {
                    return Retour(null, true, $"L'utilisateur n'appartient pas à l'organisation « {corps.CodeOrganisation} ».");
                }

                return Retour(new
                {
                    apiKey = utilisateur.ApiKey,
                    organisation = new { organisation.Identifiant, organisation.Libelle, IdentifiantSpecifique = organisation.Code },
                    utilisateur = new
                    {
                        utilisateur.Identifiant, utilisateur.Nom, utilisateur.Prenom,
                        Civilite = utilisateur.Titre == 2 ? "Mme" : "M.", utilisateur.Titre,
                    },
                    options = utilisateur.Options,
                    modules = m.Modules,
                    sessionToken = Guid.NewGuid().ToString("N"),
                });
            }
        });

        app.MapPost("api/authentification/options", (CorpsOptions corps) =>
        {
            lock (m)
            {
                var utilisateur = m.Utilisateurs.FirstOrDefault(u => u.ApiKey == corps.ApiKey);
                if (utilisateur == null)
                {
                    return Results.Unauthorized();
                }

                utilisateur.Options = corps.Options ?? new();
                return Results.Ok();
            }
        });
    }

    private static void Profils(WebApplication app, Magasin m)
    {
        app.MapGet("Profil/ChargerProfils", (int etat, int idModule) =>
        {
            lock (m)
            {
                return Retour(m.Profils.Where(p => p.Etat == etat && p.IdPlugin == idModule).ToList());
            }
        });

        app.MapPost("Profil/SauvegarderProfil", (CorpsSauvegardeProfil corps) =>
        {
            var recu = corps.Profil;
            if (recu == null || string.IsNullOrWhiteSpace(recu.Libelle))
            {
                return Retour(null, true, "Le nom du profil est obligatoire.");
            }

            // Recherche arrive sérialisée en texte : on garde l'objet pour le rendre comme un objet
            try
            {
                recu.Recherche = string.IsNullOrEmpty(corps.Recherche) ? recu.Recherche : JsonNode.Parse(corps.Recherche);
            }
            catch (JsonException)
            {
                return Retour(null, true, "La recherche du profil n'est pas du JSON valide.");
            }
            lock (m)
            {
                if (recu.Identifiant <= 0)
                {
                    recu.Identifiant = m.Profils.Select(p => p.Identifiant).DefaultIfEmpty(0).Max() + 1;
                    m.Profils.Add(recu);
                    return Retour(recu.Identifiant);
                }

                var index = m.Profils.FindIndex(p => p.Identifiant == recu.Identifiant);
                if (index < 0)
                {
                    return Retour(null, true, $"Le profil {recu.Identifiant} n'existe pas.");
                }

                m.Profils[index] = recu;
                return Retour(recu.Identifiant);
            }
        });

        app.MapPost("Profil/RenommerProfil", (CorpsRenommage corps) =>
        {
            if (string.IsNullOrWhiteSpace(corps.Nom))
            {
                return Retour(null, true, "Le nom du profil est obligatoire.");
            }

            lock (m)
            {
                var profil = m.Profils.FirstOrDefault(p => p.Identifiant == corps.IdentifiantProfil);
                if (profil == null)
                {
                    return Retour(null, true, $"Le profil {corps.IdentifiantProfil} n'existe pas.");
                }

                profil.Libelle = corps.Nom.Trim();
                return Retour(profil.Libelle);
            }
        });

        app.MapPost("Profil/SupprimerProfil", async (HttpRequest requete) =>
        {
            var formulaire = requete.HasFormContentType ? await requete.ReadFormAsync() : null;
            if (!int.TryParse(formulaire?["idProfil"], out var idProfil))
            {
                return Results.BadRequest();
            }

            lock (m)
            {
                return m.Profils.RemoveAll(p => p.Identifiant == idProfil) > 0 ? Results.Ok() : Results.NotFound();
            }
        });
    }

    private static void Annuaire(WebApplication app, Magasin m)
    {
        app.MapGet("api/optionsweb/{nom}", (string nom) =>
        {
            lock (m)
            {
                return m.OptionsWeb.TryGetValue(nom, out var valeur) ? Results.Text(valeur) : Results.NotFound();
            }
        });

        app.MapGet("api/organisation/{id:long}", (long id) =>
        {
            lock (m)
            {
                var o = m.Organisations.FirstOrDefault(o => o.Identifiant == id);
                return o == null ? Results.NotFound() : Results.Json(new { o.Identifiant, IdentifiantSpecifique = o.Code, o.Libelle });
            }
        });

        app.MapGet("api/message/{id:long}", (long id) =>
        {
            lock (m)
            {
                var d = m.Dossiers.FirstOrDefault(d => d.Identifiant == id);
                return d == null ? Results.Json<object?>(null) : Results.Json(new { IdentifiantDestinataire = d.IdOrganisation, d.Etat });
            }
        });

        IResult Utilisateurs(HttpRequest requete, long idOrganisation, int? idService)
        {
            lock (m)
            {
                if (m.Organisations.All(o => o.Identifiant != idOrganisation))
                {
                    return Results.NotFound();
                }

                var affectations = m.Affectations.Where(a => a.IdOrganisation == idOrganisation).ToList();
                var liste = m.Utilisateurs
                    .Where(u => affectations.Any(a => a.IdUtilisateur == u.Identifiant && (idService == null || a.IdService == idService)))
                    .Select(u =>
                    {
                        var siennes = affectations.Where(a => a.IdUtilisateur == u.Identifiant).ToList();
                        var idServices = siennes.Select(a => a.IdService).Distinct().ToList();
                        var idFonctions = siennes.Select(a => a.IdFonction).Distinct().ToList();
                        return new
                        {
                            Avatar = $"{requete.Scheme}://{requete.Host}{requete.PathBase}/Avatar/Image?idUsr={u.Identifiant}",
                            ChaineAssistantsDelegues = "",
                            u.Email,
                            Fonctions = string.Join(", ", idFonctions.Select(i => m.Libelle(m.Fonctions, i))),
                            u.Identifiant,
                            IdFonctions = idFonctions,
                            IdServices = idServices,
                            u.Nom,
                            u.NomUtilisateur,
                            u.Prenom,
                            Selectionne = false,
                            Services = string.Join(", ", idServices.Select(i => m.Libelle(m.Services, i))),
                            u.Titre,
                            u.Type,
                        };
                    })
                    .ToList();
                return Results.Json(liste);
            }
        }

        app.MapGet("api/utilisateurs/{idOrganisation:long}", (HttpRequest r, long idOrganisation) => Utilisateurs(r, idOrganisation, null));
        app.MapGet("api/utilisateurs/{idOrganisation:long}/service/{idService:int}",
            (HttpRequest r, long idOrganisation, int idService) => Utilisateurs(r, idOrganisation, idService));

        IResult ServicesFonctions(long idOrganisation, int? idUtilisateur)
        {
            lock (m)
            {
                if (m.Organisations.All(o => o.Identifiant != idOrganisation))
                {
                    return Results.NotFound();
                }

                return Results.Json(m.Affectations
                    .Where(a => a.IdOrganisation == idOrganisation && (idUtilisateur == null || a.IdUtilisateur == idUtilisateur))
                    .Select(a => new
                    {
                        LibelleFonction = m.Libelle(m.Fonctions, a.IdFonction),
                        IdentifiantUtilisateur = a.IdUtilisateur,
                        LibelleService = m.Libelle(m.Services, a.IdService),
                        a.IdService,
                        a.IdFonction,
                    })
                    .ToList());
            }
        }

        app.MapGet("api/servicesfonctions/{idOrganisation:long}", (long idOrganisation) => ServicesFonctions(idOrganisation, null));
        app.MapGet("api/servicesfonctions/{idOrganisation:long}/utilisateur/{idUtilisateur:int}",
            (long idOrganisation, int idUtilisateur) => ServicesFonctions(idOrganisation, idUtilisateur));
    }

    private static void Certificats(WebApplication app, Magasin m)
    {
        app.MapGet("api/certificats/{idUtilisateur:int}", (int idUtilisateur) =>
        {
            lock (m)
            {
                return Results.Json(m.Certificats.Where(c => c.IdUtilisateur == idUtilisateur).Select(c => c.VersClient()).ToList());
            }
        });

        // Le mot de passe arrive dans le corps du formulaire, jamais dans l'adresse
        app.MapPost("api/certificats/verifier", async (HttpRequest requete) =>
        {
            var formulaire = requete.HasFormContentType ? await requete.ReadFormAsync() : null;
            string? identifiant = formulaire?["Identifiant"], motdePasse = formulaire?["MotdePasse"];
            CertificatServeur? certificat;
            lock (m)
            {
                certificat = m.Certificats.FirstOrDefault(c => c.Identifiant == identifiant);
            }
            var valide = certificat != null && !string.IsNullOrEmpty(motdePasse) && certificat.MotDePasseValide(motdePasse);
            return Results.Text(valide ? "true" : "false");
        });

        app.MapDelete("api/certificats/{id}", (string id) =>
        {
            lock (m)
            {
                return m.Certificats.RemoveAll(c => c.Identifiant == id) > 0 ? Results.Ok() : Results.NotFound();
            }
        });

        app.MapPost("MonProfil/AjouterCertificat", async (HttpRequest requete, int idUsr) =>
        {
            var fichier = requete.HasFormContentType ? (await requete.ReadFormAsync()).Files.GetFile("fileUpload") : null;
            var extension = Path.GetExtension(fichier?.FileName ?? "").ToLowerInvariant();
            if (fichier == null || extension is not (".pfx" or ".p12"))
            {
                return Results.BadRequest("Seuls les fichiers .pfx et .p12 sont acceptés.");
            }

            using var flux = new MemoryStream();
            await fichier.CopyToAsync(flux);
            var certificat = new CertificatServeur
            {
                IdUtilisateur = idUsr,
                NomConvivial = Path.GetFileNameWithoutExtension(fichier.FileName),
                Contenu = flux.ToArray(),
            };
            // Sans mot de passe, le contenu se lit ; sinon les champs restent vides
            if (!certificat.LireFichier(null))
            {
                certificat.LireFichier("");
            }

            lock (m)
            {
                if (m.Utilisateurs.All(u => u.Identifiant != idUsr))
                {
                    return Results.NotFound();
                }

                certificat.Identifiant = (m.Certificats.Select(c => int.TryParse(c.Identifiant, out var i) ? i : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                m.Certificats.Add(certificat);
            }
            return Results.Json(certificat.VersClient());
        });
    }

    private static void Divers(WebApplication app, Magasin m)
    {
        app.MapPost("api/annexe/url", (HttpRequest requete, CorpsAnnexe corps) =>
        {
            lock (m)
            {
                var annexe = m.Annexes.FirstOrDefault(a => a.Identifiant == corps.Id
                    && (corps.IdBase == -1 || a.IdBase == corps.IdBase)
                    && string.Equals(a.Hash, corps.Hash, StringComparison.OrdinalIgnoreCase));
                return annexe == null
                    ? Results.NotFound()
                    : Results.Json($"{requete.Scheme}://{requete.Host}{requete.PathBase}/api/annexe/{annexe.Identifiant}/contenu?hash={annexe.Hash}");
            }
        });

        app.MapGet("api/annexe/{id:int}/contenu", (int id, string? hash) =>
        {
            lock (m)
            {
                var annexe = m.Annexes.FirstOrDefault(a => a.Identifiant == id && string.Equals(a.Hash, hash, StringComparison.OrdinalIgnoreCase));
                return annexe == null
                    ? Results.NotFound()
                    : Results.File(Encoding.UTF8.GetBytes(annexe.Contenu), annexe.TypeMime, annexe.Nom);
            }
        });

        app.MapGet("Avatar/Image", (int? idUsr, string? texte, int? fontSize, int? height, int? width) =>
        {
            string initiales;
            if (idUsr != null)
            {
                lock (m)
                {
                    var u = m.Utilisateurs.FirstOrDefault(u => u.Identifiant == idUsr);
                    if (u == null)
                    {
                        return Results.NotFound();
                    }
                    initiales = Initiales(u.Prenom, u.Nom);
                }
            }
            else
            {
                var mots = (texte ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                initiales = Initiales(mots.ElementAtOrDefault(0), mots.ElementAtOrDefault(1));
            }

            var l = width ?? 100;
            var h = height ?? l;
            var taille = fontSize ?? h * 45 / 100;
            var couleurs = new[] { "#1e88e5", "#43a047", "#e53935", "#8e24aa", "#fb8c00", "#00897b" };
            var couleur = couleurs[initiales.Sum(c => c) % couleurs.Length];
            var svg = $"""
                <svg xmlns="http://www.w3.org/2000/svg" width="{l}" height="{h}" viewBox="0 0 {l} {h}">
                <rect width="{l}" height="{h}" rx="{Math.Min(l, h) / 2}" fill="{couleur}"/>
                <text x="50%" y="50%" dominant-baseline="central" text-anchor="middle" font-family="Arial, sans-serif" font-size="{taille}" fill="#ffffff">{SecurityElement.Escape(initiales)}</text>
                </svg>
                """;
            return Results.Text(svg, "image/svg+xml", Encoding.UTF8);
        });

        // Fichiers de l'assistant du poste ; le routage ignore la casse (WebsocketServeur ou WebSocketServeur)
        app.MapGet("App_Outils/WebsocketServeur/Windows/{fichier}", (string fichier) =>
        {
            var extension = Path.GetExtension(fichier).ToLowerInvariant();
            if (extension == ".txt")
            {
                return Results.Text(Magasin.LireVersionAssistant(Path.Combine(m.CheminDonnees, "version-assistant.txt")));
            }
            if (extension == ".msi")
            {
                return Results.File(Path.Combine(m.CheminDonnees, "installateur-assistant.msi"), "application/octet-stream", fichier);
            }
            if (string.Equals(fichier, "Documentation.pdf", StringComparison.OrdinalIgnoreCase))
            {
                return Results.File(Path.Combine(m.CheminDonnees, "Documentation.pdf"), "application/pdf", "Documentation.pdf");
            }
            return Results.NotFound();
        });
    }

    private static string Initiales(string? premier, string? second) =>
        string.Concat(new[] { premier, second }.Where(s => !string.IsNullOrEmpty(s)).Select(s => char.ToUpperInvariant(s![0])));
}
