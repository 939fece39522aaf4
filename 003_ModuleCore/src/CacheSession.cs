using System.Collections.Concurrent;

namespace Module.Core;

/// <summary>
/// Cache des valeurs de la session en cours, par clé
/// </summary>
public class CacheSession
{
    private readonly ConcurrentDictionary<string, object?> valeurs = new();

    /// <summary>
    /// Valeur de la clé, ou la valeur par défaut du type si la clé est absente
    /// </summary>
    public T Obtenir<T>(string cle) => valeurs.TryGetValue(cle, out var valeur) && valeur is T t ? t : default!;

    public void Ajouter(string cle, object? valeur) => valeurs[cle] = valeur;

    public void Supprimer(string cle) => valeurs.TryRemove(cle, out _);
}
