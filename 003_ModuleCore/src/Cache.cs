using System.Collections.Concurrent;
using Module.Core.Modeles;

namespace Module.Core;

/// <summary>
/// Cache de l'application : les modules connus, alimentés à la connexion
/// </summary>
public static class Cache
{
    private static readonly ConcurrentDictionary<int, DescriptionModule> modules = new();

    public static void AjouterModules(IEnumerable<DescriptionModule> descriptions)
    {
        foreach (var module in descriptions)
        {
            modules[module.Identifiant] = module;
        }
    }

    public static DescriptionModule ObtenirModule(int identifiant) => modules.GetValueOrDefault(identifiant)!;
}
