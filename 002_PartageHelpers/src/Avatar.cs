using Fluxor;
using Authentification;
using Authentification.Store;
using Partage.Helpers.Extensions;
using Microsoft.Extensions.Configuration;
using Partage.Helpers;

namespace Partage.Helpers;

/// <summary>
/// Classe qui gère l'obtention d'un Avatar
/// </summary>
public class Avatar
{
    private readonly IState<AuthentificationState> authentificationState;
    private readonly IConfiguration configuration;
    private readonly Dictionary<(string, bool), string> avatarsParam = new();

    public Avatar(IConfiguration configuration, IState<AuthentificationState> authentificationState)
    {
        this.configuration = configuration;
        this.authentificationState = authentificationState;
    }
    
    /// <summary>
    /// Fonction pour obtenir l'Url d'un avatar en fonction de l'identifiant d'utilisateur
    /// </summary>
    /// <param name="identifiantUtilisateur"></param>
    /// <returns></returns>
    public string ObtenirUrl(long identifiantUtilisateur, bool tailleLimite = true)
    {
        // On vérifie que l'utilisateur ne soit pas anonyme
        if (identifiantUtilisateur <= 0)
        {
            return ObtenirUrl("N A");
        }

        var param = $"idUsr={identifiantUtilisateur}";

        return ObtenirUrlBase(param, tailleLimite);
    }

    /// <summary>
    /// Fonction pour obtenir l'Url d'un avatar en fonction de texte
    /// </summary>
    /// <param name="texte"></param>
    /// <returns></returns>
    public string ObtenirUrl(string texte)
    {
        // On vérifie que le texte ne soit pas vide
        if (string.IsNullOrEmpty(texte))
        {
            return string.Empty;
        }

        var param = $"texte={Uri.EscapeDataString(texte)}";

        return ObtenirUrlBase(param);
    }
    
    /// <summary>
    /// Fonction pour obtenir l'Url d'un avatar en fonction des paramètres
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public string ObtenirUrlViaParam(string param)
    {
        return ObtenirUrlBase(param);
    }
    
    
    /// <summary>
    /// Fonction pour obtenir l'Url d'un avatar
    /// </summary>
    /// <param name="param"></param>
    /// <param name="tailleLimite"></param>
    /// <returns></returns>
    private string ObtenirUrlBase(string param, bool tailleLimite = true)
    {
        // On vérifie que les paramètres ne soient pas vides
        if (string.IsNullOrEmpty(param))
        {
            return string.Empty;
        }

        // On vérifie s'il y a déjà l'url en mémoire
        if (avatarsParam.ContainsKey((param, tailleLimite)))
        {
            return avatarsParam[(param, tailleLimite)];
        }
        
        // Si on doit limiter la taile de l'avatar généré
        var parametreTailleLimite = string.Empty;
        if (tailleLimite)
        {
            parametreTailleLimite = "&fontSize=18&height=40&width=40";
        }
        
        // On obtient l'url
        var urlAvatar = configuration.ObtenirUrlAbsolue($"Avatar/Image?{param}{parametreTailleLimite}&session={authentificationState.Value.Authentification.ApiKey}");

        // On ajoute l'image en mémoire (clé : le param et la limite de taille)
        avatarsParam.Add((param, tailleLimite), urlAvatar);
        return urlAvatar;
    }
}
