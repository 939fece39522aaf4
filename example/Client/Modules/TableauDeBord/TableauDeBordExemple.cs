using Microsoft.AspNetCore.Components;
using Partage.Composants.Helpers;
using Partage.Composants.TableauDeBord.Modeles;
using Partage.Exemple.Modules.Dossiers;

namespace Partage.Exemple.Modules.TableauDeBord;

/// <summary>
/// Tableau de bord du module : les blocs comptent les dossiers d'exemple de l'organisation connectée créés du jour de
/// début au jour de fin de l'intervalle choisi, ceux que listent leurs liens
/// </summary>
public class TableauDeBordExemple : Partage.Composants.TableauDeBord.TableauDeBord
{
    protected override Task Charger()
    {
        var organisation = AuthentificationState.Value.Authentification.Organisation.Identifiant;
        var dossiers = Dossier.Exemples()
            .Where(d => d.IdOrganisation == organisation && d.DateCreation.Date >= dateDebut.Date && d.DateCreation.Date <= dateFin.Date)
            .ToList();
        blocElements.Clear();
        blocElements.Add(Statistique("Etats", "Dossiers par état", dossiers, d => d.EtatLibelle, "Etats"));
        blocElements.Add(Statistique("Natures", "Dossiers par nature", dossiers, d => d.Nature, "NatureSuivi"));
        blocElements.Add(Statistique("Urgences", "Urgence", dossiers, d => d.Urgent ? "Urgents" : "Non urgents", null));
        blocElements.Add(builder =>
        {
            builder.OpenComponent<BlocATraiter>(0);
            builder.AddComponentParameter(1, nameof(BlocATraiter.Dossiers), dossiers);
            builder.AddComponentParameter(2, nameof(BlocATraiter.Lien), Lien("Etats"));
            builder.CloseComponent();
        });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Bloc d'une statistique, ses options lues dans celles de l'utilisateur (clé module + bloc + "OptionsTableauDeBord")
    /// </summary>
    private RenderFragment Statistique(string nomBloc, string titre, List<Dossier> dossiers, Func<Dossier, string> cle, string? filtre)
    {
        var options = OptionsHelper<Options>.ObtenirOptions(NomModule + nomBloc + "OptionsTableauDeBord", titre, AuthentificationState.Value.Authentification);
        var lignes = dossiers.GroupBy(cle).Select(g => new Ligne { Libelle = g.Key, Nombre = g.Count() }).ToList();
        return builder =>
        {
            builder.OpenComponent<BlocStatistique>(0);
            builder.AddComponentParameter(1, nameof(BlocStatistique.Options), options);
            builder.AddComponentParameter(2, nameof(BlocStatistique.Lignes), lignes);
            builder.AddComponentParameter(3, nameof(BlocStatistique.Lien), filtre == null ? null : Lien(filtre));
            builder.AddComponentParameter(4, nameof(BlocStatistique.OptionChanged), EventCallback.Factory.Create<IOptionTableauDeBord>(this, OnOptionChanged));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// Lien vers les dossiers d'une valeur du filtre de l'adresse, sur les jours de l'intervalle
    /// </summary>
    private Func<string, string> Lien(string filtre) =>
        valeur => $"dossiers?{filtre}={Uri.EscapeDataString(valeur)}&DateDebut={dateDebut:yyyy-MM-dd}&DateFin={dateFin:yyyy-MM-dd}";
}
