/*
 * Requires a single read-write Tooltip string from every implementing type.
 */
namespace Partage.Composants.Modeles;

public interface IEtape
{
    string Tooltip { get; set; }
}
