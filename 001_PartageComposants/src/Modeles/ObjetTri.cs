/*
 * Groups a list of IDossier items with the two labels LibelleTri and LibelleSensTri.
 */
using System.Collections.Generic;
using MudBlazor;

namespace Partage.Composants.Modeles;

public class ObjetTri<T>
    where T : IDossier
{
    public string LibelleTri { get; set; }
    public string LibelleSensTri { get; set; }
    public List<T> Dossiers { get; set; }
}
