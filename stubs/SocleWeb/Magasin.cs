// Remplaçant (stand-in) en mémoire du serveur web du produit, pour le développement et les tests : ce n'est pas le vrai serveur.
// Données du remplaçant : lues dans Donnees/donnees.json au démarrage, puis gardées et modifiées en mémoire seulement.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SocleWeb;

public class IdLibelle
{
    public int Identifiant { get; set; }
    public string Libelle { get; set; } = "";
}

public class Organisation
{
    public long Identifiant { get; set; }
    /// <summary>Code donné à la connexion (identifiantSpecifique côté client)</summary>
    public string Code { get; set; } = "";
    public string Libelle { get; set; } = "";
}

public class Option
{
    public string Cle { get; set; } = "";
    public string? Valeur { get; set; }
}

public class Utilisateur
{
    public int Identifiant { get; set; }
    public string ApiKey { get; set; } = "";
    public string NomUtilisateur { get; set; } = "";
    public string Nom { get; set; } = "";
    public string Prenom { get; set; } = "";
    public string Email { get; set; } = "";
    /// <summary>1 Monsieur, 2 Madame</summary>
    public int Titre { get; set; }
    public int Type { get; set; }
    public List<Option> Options { get; set; } = new();
}

/// <summary>Un utilisateur tient une fonction dans un service d'une organisation</summary>
public class Affectation
{
    public int IdUtilisateur { get; set; }
    public long IdOrganisation { get; set; }
    public int IdService { get; set; }
    public int IdFonction { get; set; }
}

public class Profil
{
    public int Identifiant { get; set; }
    public string Libelle { get; set; } = "";
    public bool Predefini { get; set; }
    public bool Prioritaire { get; set; }
    public int Etat { get; set; }
    public int IdPlugin { get; set; }
    public JsonNode? Recherche { get; set; }
}

public class Dossier
{
    public long Identifiant { get; set; }
    public long IdOrganisation { get; set; }
    public int Etat { get; set; }
    public string Objet { get; set; } = "";
}

public class Annexe
{
    public int Identifiant { get; set; }
    public int IdBase { get; set; }
    public long IdDossier { get; set; }
    public string Nom { get; set; } = "";
    public string TypeMime { get; set; } = "text/plain; charset=utf-8";
    public string Contenu { get; set; } = "";

    /// <summary>Empreinte MD5 (hexadécimal minuscule) du contenu en UTF-8</summary>
    public string Hash => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(Contenu)));
}

public class CertificatServeur
{
    public string Identifiant { get; set; } = "";
    public int IdUtilisateur { get; set; }
    /// <summary>Fichier .pfx du dossier de données (seulement dans donnees.json)</summary>
    public string? Fichier { get; set; }
    public string? MotDePasse { get; set; }
    public string NomConvivial { get; set; } = "";
    public bool EstRevoque { get; set; }

    // Lu dans le fichier quand il s'ouvre
    public string DelivreA { get; set; } = "";
    public string DelivrePar { get; set; } = "";
    public string ExpireLe { get; set; } = "";
    public string NumeroSerie { get; set; } = "";
    public string JsonValue { get; set; } = "";

    public byte[] Contenu { get; set; } = [];

    /// <summary>Lit le sujet, l'émetteur, l'expiration, le numéro de série et les usages ; faux si le fichier ne s'ouvre pas avec ce mot de passe</summary>
    public bool LireFichier(string? motDePasse)
    {
        try
        {
            using var x = X509CertificateLoader.LoadPkcs12(Contenu, motDePasse);
            DelivreA = x.GetNameInfo(X509NameType.SimpleName, false);
            DelivrePar = x.GetNameInfo(X509NameType.SimpleName, true);
            ExpireLe = x.NotAfter.ToString("dd/MM/yyyy HH:mm:ss");
            NumeroSerie = x.SerialNumber;
            var extensions = x.Extensions.Select(e =>
            {
                var ligne = new Dictionary<string, string?> { ["Oid"] = e.Oid?.Value, ["Nom"] = e.Oid?.FriendlyName };
                if (e is X509KeyUsageExtension usages)
                {
                    ligne["KeyUsages"] = usages.KeyUsages.ToString();
                }
                return ligne;
            });
            JsonValue = JsonSerializer.Serialize(new { Extensions = extensions });
            return true;
        }
        catch (Exception e) when (e is CryptographicException or ArgumentException)
        {
            return false;
        }
    }

    /// <summary>Vrai si le fichier s'ouvre avec ce mot de passe</summary>
    public bool MotDePasseValide(string? motDePasse)
    {
        try
        {
            using var x = X509CertificateLoader.LoadPkcs12(Contenu, motDePasse);
            return true;
        }
        catch (Exception e) when (e is CryptographicException or ArgumentException)
        {
            return false;
        }
    }

    /// <summary>Forme du modèle Certificat du client (sans le mot de passe)</summary>
    public object VersClient() => new
    {
        Identifiant, DelivreA, DelivrePar, EstRevoque, ExpireLe, Local = false, NomConvivial, NumeroSerie,
        ElementLabel = NomConvivial, JsonValue,
    };
}

/// <summary>Toutes les données du remplaçant ; chaque route prend le verrou de l'instance</summary>
public class Magasin
{
    public List<IdLibelle> Modules { get; set; } = new();
    public List<Organisation> Organisations { get; set; } = new();
    public List<IdLibelle> Services { get; set; } = new();
    public List<IdLibelle> Fonctions { get; set; } = new();
    public List<Utilisateur> Utilisateurs { get; set; } = new();
    public List<Affectation> Affectations { get; set; } = new();
    public List<Profil> Profils { get; set; } = new();
    public List<Dossier> Dossiers { get; set; } = new();
    public List<Annexe> Annexes { get; set; } = new();
    public List<CertificatServeur> Certificats { get; set; } = new();
    public Dictionary<string, string> OptionsWeb { get; set; } = new();

    /// <summary>Dossier d'où viennent les données et les fichiers servis</summary>
    public string CheminDonnees { get; private set; } = "";

    public static Magasin Charger(string dossier)
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        var magasin = JsonSerializer.Deserialize<Magasin>(File.ReadAllText(Path.Combine(dossier, "donnees.json")), options)!;
        magasin.CheminDonnees = dossier;
        magasin.OptionsWeb = new Dictionary<string, string>(magasin.OptionsWeb, StringComparer.OrdinalIgnoreCase);
        foreach (var certificat in magasin.Certificats.Where(c => c.Fichier != null))
        {
            certificat.Contenu = File.ReadAllBytes(Path.Combine(dossier, certificat.Fichier!));
            certificat.LireFichier(certificat.MotDePasse);
        }
        return magasin;
    }

    /// <summary>Version de l'assistant du poste : dernière ligne ni vide ni commentaire (#) du fichier</summary>
    public static string LireVersionAssistant(string chemin) =>
        File.ReadAllLines(chemin).Select(l => l.Trim()).Last(l => l.Length > 0 && !l.StartsWith('#'));

    public string Libelle(List<IdLibelle> liste, int identifiant) =>
        liste.FirstOrDefault(e => e.Identifiant == identifiant)?.Libelle ?? "";

    /// <summary>Organisations où l'utilisateur a au moins une affectation</summary>
    public List<Organisation> OrganisationsDe(int idUtilisateur) =>
        Organisations.Where(o => Affectations.Any(a => a.IdUtilisateur == idUtilisateur && a.IdOrganisation == o.Identifiant)).ToList();
}
