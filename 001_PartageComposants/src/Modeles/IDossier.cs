/*
 * Contract each TItem of BarreOutilsBase meets, where Selectionne is cleared when a new list
 * search starts.
 */
using MudBlazor;

namespace Partage.Composants.Modeles;

public interface IDossier
{
    bool Selectionne { get; set; }
    int Etat { get; }
    string EtatLibelle { get; }

    int Identifiant { get; set; }

    string Libelle { get; set; }
}
