using Microsoft.AspNetCore.Components;
using Partage.Composants.Helpers;
using Partage.Composants.TableauDeBord.Modeles;

namespace Partage.Exemple.Modules.TableauDeBord;

/// <summary>
/// Tableau de bord du module : les blocs comptent les dossiers d'exemple de l'intervalle choisi
/// </summary>
public class TableauDeBordExemple : Partage.Composants.TableauDeBord.TableauDeBord
{
    protected override Task Charger()
    {
        var dossiers = DossiersExemple.Entre(dateDebut, dateFin);
        blocElements.Clear();
        blocElements.Add(Statistique("Etats", "Dossiers par état", dossiers, d => d.Etat, "Etats"));
        blocElements.Add(Statistique("Natures", "Dossiers par nature", dossiers, d => d.Nature, "NatureSuivi"));
        blocElements.Add(Statistique("Urgences", "Urgence", dossiers, d => d.Urgent ? "Urgents" : "Non urgents", null));
        blocElements.Add(builder =>
        {
            builder.OpenComponent<BlocATraiter>(0);
            builder.AddComponentParameter(1, nameof(BlocATraiter.Dossiers), dossiers);
            builder.CloseComponent();
        });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Bloc d'une statistique, ses options lues dans celles de l'utilisateur (clé module + bloc + "OptionsTableauDeBord")
    /// </summary>
    private RenderFragment Statistique(string nomBloc, string titre, List<DossierExemple> dossiers, Func<DossierExemple, string> cle, string? filtre)
    {
        var options = OptionsHelper<Options>.ObtenirOptions(NomModule + nomBloc + "OptionsTableauDeBord", titre, AuthentificationState.Value.Authentification);
        var lignes = dossiers.GroupBy(cle).Select(g => new Ligne { Libelle = g.Key, Nombre = g.Count() }).ToList();
        return builder =>
        {
            builder.OpenComponent<BlocStatistique>(0);
            builder.AddComponentParameter(1, nameof(BlocStatistique.Options), options);
            builder.AddComponentParameter(2, nameof(BlocStatistique.Lignes), lignes);
            builder.AddComponentParameter(3, nameof(BlocStatistique.Lien), filtre == null ? null
                : new Func<string, string>(valeur => $"dossiers?{filtre}={Uri.EscapeDataString(valeur)}&DateDebut={dateDebut:yyyy-MM-dd}&DateFin={dateFin:yyyy-MM-dd}"));
            builder.AddComponentParameter(4, nameof(BlocStatistique.OptionChanged), EventCallback.Factory.Create<IOptionTableauDeBord>(this, OnOptionChanged));
            builder.CloseComponent();
        };
    }
}
