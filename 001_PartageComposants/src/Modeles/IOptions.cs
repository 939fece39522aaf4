/*
 * Requires a single read-write Selection flag from every implementing type.
 */
namespace Partage.Composants.Modeles;

public interface IOptions
{
    bool Selection { get; set; }
}
