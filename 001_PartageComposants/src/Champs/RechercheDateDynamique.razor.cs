using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;

namespace Partage.Composants.Champs;

public partial class RechercheDateDynamique : ComponentBase
{
	[Inject]
	private ISyncLocalStorageService LocalStorage { get; set; } = null!;

	[Inject]
	private ResourcesHelper ResourcesHelper { get; set; } = null!;

	#region Variables

	readonly List<string> libelleRechercheDates = [PartageResources.Dynamique, PartageResources.Periode];

	// Date dynamique
	private static readonly List<(string, TypeDateDynamique)> typesDate = [(PartageResources.Jours, TypeDateDynamique.Jours), (PartageResources.Semaines, TypeDateDynamique.Semaines), (PartageResources.SemainesCalendaires, TypeDateDynamique.SemainesCalendaire), (PartageResources.Mois, TypeDateDynamique.Mois)];

	[Parameter]
	public RechercheConfigurationDate? ConfigDate { get; set; }

	[Parameter]
	public EventCallback<RechercheConfigurationDate> ConfigDateChanged { get; set; }

	[Parameter]
	public EventCallback OnChange { get; set; }

	//permet de stocker la recherche date entre les pages
	[Parameter]
	public string? NomModule { get; set; } = null;

	private DateRange intervalleDate = null!;

	private string? libelleRechercheDate;

	private MudDateRangePicker picker = null!;

	#endregion

	#region Propriétés

	public DateRange IntervalleDate
	{
		get => intervalleDate;
		set
		{
			intervalleDate = value!;
			// Keeps ConfigDate in step with the picker; ConfigDate must be set before the first
			// assignment.
			ConfigDate!.DateDebut = value.Start;
			ConfigDate.DateFin = value.End;
		}
	}

	[Parameter]
	public string? LabelDate { get; set; } = null;

	[Parameter]
	public bool IsTableauDeBord { get; set; } = false;

	public string LibelleRechercheDate
	{
		get
		{
			var libelle = ObtenirLibelleCodeDate(ConfigDate!.Code);

			// The stored label is always overwritten from ConfigDate.Code, so the select shows the
			// code, not the last string set.
			if (libelleRechercheDate == null || libelleRechercheDate != libelle)
			{
				libelleRechercheDate = libelle;
			}

			return libelleRechercheDate;
		}
		set
		{
			libelleRechercheDate = value;
			ConfigDate!.Code = ObtenirEnumCodeDate(value);

			if (ConfigDate.Code == CodeDate.Dynamique)
			{
				// Switching to dynamic keeps an existing duration and type; only missing ones
				// default to 1 day.
				ConfigDate.Duree ??= 1;
				ConfigDate.Type ??= TypeDateDynamique.Jours;
			}
			else
			{
				// Switching to a fixed period reapplies the last picker range, since
				// ConfigDate.DateDebut/DateFin may have been left from earlier.
				ConfigDate.DateDebut = intervalleDate!.Start;
				ConfigDate.DateFin = intervalleDate.End;
			}

			// Fired once the defaults above are applied, so the listener sees the whole
			// configuration; not awaited, as a setter cannot await.
			OnChange.InvokeAsync();
		}
	}

	public string LibelleTypeDate
	{
		// A Type absent from typesDate (such as Aucun or null) yields a null label.
		get => typesDate.FirstOrDefault(t => t.Item2 == ConfigDate!.Type).Item1;
		set
		{
			ConfigDate!.Type = ObtenirEnumTypeDate(value);
			OnChange.InvokeAsync();
		}
	}

	#endregion

	#region Méthodes

	private string CleLocalStorageTableauDeBordRechercheDate()
	{
		// An empty key means the choice is neither read from nor kept in storage for this module.
		if (string.IsNullOrEmpty(NomModule)) return string.Empty;

		// Lowercased so the same module always maps to one key, e.g. "Ventes" gives
		// "ventes-tableau-de-bord-recherche-date".
		return NomModule.ToLower() + "-tableau-de-bord-recherche-date";
	}

	protected override async Task OnInitializedAsync()
	{
		/*
			Si ce n'est pas un tableau de bord on prend la valeur du filtreRecherche qui est passer en paramètre dans le cas d'un tableau de bord on prend la valeur depuis le localstorage 
			si rien est trouver on prend une nouvelle configuration
		*/
		if (IsTableauDeBord)
		{
			string cle = CleLocalStorageTableauDeBordRechercheDate();

			if (!string.IsNullOrEmpty(cle))
			{
				// On dashboards with a module name, storage wins over any ConfigDate passed in; a
				// missing entry gives a fresh configuration, not the parameter.
				ConfigDate = LocalStorage.GetItem<RechercheConfigurationDate>(cle) ??
							 new();
			}
			else if (ConfigDate == null)
			{
				ConfigDate = new RechercheConfigurationDate();
			}
		}

		// An unset start falls back to today and an unset end to now, as in ObtenirDates, so the
		// range always has two dates before the picker renders.
		DateTime?	dateDebut = ConfigDate!.DateDebut ?? DateTime.Today;
		DateTime	dateFin = ConfigDate.DateFin ?? DateTime.Now;

		// on doit appliquer les datedébut et datefin avant de charger
		IntervalleDate = new(dateDebut, dateFin);

		await base.OnInitializedAsync();
	}

	private static string HelperTextDate(RechercheConfigurationDate configDate)
	{
		return configDate.Type switch
		{
			TypeDateDynamique.Jours => string.Format(PartageResources.HelperDateJours, configDate.Duree),
			TypeDateDynamique.Semaines => string.Format(PartageResources.HelperDateSemaines, configDate.Duree),
			TypeDateDynamique.SemainesCalendaire => string.Format(PartageResources.HelperDateSemaineCaldendaire, configDate.Duree),
			TypeDateDynamique.Mois => string.Format(PartageResources.HelperDateMois, configDate.Duree),
			_ => string.Empty,
		};
	}

	private static string LabelDureeDate(RechercheConfigurationDate configDate)
	{
		return configDate.Type == TypeDateDynamique.SemainesCalendaire ? "Numéro de la semaine" : PartageResources.Duree + " : " + HelperTextDate(configDate);
	}

	private static int? MaxDuree(RechercheConfigurationDate configDate)
	{
		// Calendar weeks take a week number, capped at 53; other types have no upper bound.
		return configDate.Type == TypeDateDynamique.SemainesCalendaire ? 53 : null;
	}

	private static CodeDate ObtenirEnumCodeDate(string codeDate)
	{
		// Any label other than Dynamique, including null, maps to Periode.
		return codeDate == PartageResources.Dynamique ?
			   CodeDate.Dynamique :
			   CodeDate.Periode;
	}

	private static TypeDateDynamique ObtenirEnumTypeDate(string libelleTypeDate)
	{
		if (libelleTypeDate == PartageResources.Jours)
		{
			return TypeDateDynamique.Jours;
		}
		else if (libelleTypeDate == PartageResources.Semaines)
		{
			return TypeDateDynamique.Semaines;
		}
		else if (libelleTypeDate == PartageResources.SemainesCalendaires)
		{
			return TypeDateDynamique.SemainesCalendaire;
		}
		else if (libelleTypeDate == PartageResources.Mois)
		{
			return TypeDateDynamique.Mois;
		}

		// Unknown labels give Aucun, which HelperTextDate renders as an empty string.
		return TypeDateDynamique.Aucun;
	}

	private static string ObtenirLibelleCodeDate(CodeDate? codeDate)
	{
		return codeDate == CodeDate.Dynamique ?
			   PartageResources.Dynamique :
			   PartageResources.Periode;
	}

	private void DureeChanged(int? duree)
	{
		ConfigDate!.Duree = duree;
		OnChange.InvokeAsync();
	}

	#endregion
}
