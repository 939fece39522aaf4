/*
 * Search criteria bound to a plugin, matched by IdPlugin and clonable.
 */
namespace Partage.Helpers.Modeles;

public interface IRecherche
{
    int IdProfil { get; set; }

    bool RefreshProfils { get; set; }

    int IdPlugin { get; }

    IRecherche Clone();
}
