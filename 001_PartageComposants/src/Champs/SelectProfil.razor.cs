using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Partage.Composants.Helpers;
using Partage.Composants.RechercheAvancee;
using Partage.Helpers.Modeles;

using ProfilHelper = Partage.Helpers.Services.ProfilRecherche;

namespace Partage.Composants.Champs;

/// <summary>
/// Le composant d'autocompletion des profils personnalisés
/// </summary>
public class SelectProfil<TItem> : ComponentBase where TItem : IRecherche
{
    #region Propriétés

    /// <summary>
    /// La liste des options à afficher
    /// </summary>
    [Parameter]
    public List<ProfilRecherche> Options { get; set; }

    [Parameter]
    public string AriaLabel { get; set; }

    /// <summary>
    /// Faire la sélection de la recherche avancée
    /// </summary>
    [CascadingParameter]
    public RechercheAvanceeBase<TItem> ComposantRechercheAvancee { get; set; }

    /// <summary>
    /// Le convertisseur pour l'affichage du Description
    /// </summary>
    private Func<ProfilRecherche, string> profilDisplayConverter = p => p?.Libelle;

    #endregion

    #region Services

    [Inject]
    private ProfilHelper ClientProfil { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    #endregion

    #region Méthodes privés

    private void OnChangeValues(IEnumerable<ProfilRecherche> values)
    {
        // Only the first selected value is passed on; an empty sequence makes First throw.
        ComposantRechercheAvancee.OnChangeProfil(values.First());
    }

    /// <summary>
    /// Construire la liste déroulante des profils
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<ProfilRecherche>>(0);
        builder.AddComponentParameter(1, "Class", "mb-5");
        builder.AddComponentParameter(2, "AnchorOrigin", Origin.BottomCenter);
        builder.AddComponentParameter(3, "ToStringFunc", profilDisplayConverter);
        builder.AddComponentParameter(4, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<ProfilRecherche>>(this, OnChangeValues));
        builder.AddComponentParameter(5, "aria-label", AriaLabel);
        // The selection lives in the cascading advanced-search component, so this list reflects
        // its state and writes back to it.
        builder.AddComponentParameter(6, "Value", ComposantRechercheAvancee.ProfilSelectionne);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<ProfilRecherche>(this, valeur => ComposantRechercheAvancee.ProfilSelectionne = valeur));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(contenu =>
        {
            foreach (var item in Options)
            {
                contenu.OpenComponent<MudSelectItem<ProfilRecherche>>(9);
                contenu.AddComponentParameter(10, "Value", item);
                contenu.AddAttribute(11, "ChildContent", (RenderFragment)(texte => texte.AddContent(12, item.Libelle)));
                contenu.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    #endregion

    #region Méthodes publiques

    /// <summary>
    /// Actualiser le nom du profil a la file
    /// et l'afficher dans le composant 
    /// </summary>
    public void ActualiserNomProfil(ProfilRecherche profil)
    {
        // The match is made by identifier, because the profile passed in may be a separate
        // instance from the one in Options.
        var option = Options.FirstOrDefault(p => p.Identifiant == profil.Identifiant);
        if (option is null) // Il se peut qu'il ne trouve pas le profil
        {
            return;
        }

        // The shown item is updated in place and the cache is updated with the same object, so the
        // display and the cache stay consistent.
        option.Libelle = profil.Libelle;
        
        ProfilHelper.ActualiserCacheLibelle(option);
        // A re-render is needed because the change comes from outside, not from this component's
        // own events.
        StateHasChanged();
    }

    /// <summary>
    /// Re-construire le composant
    /// </summary>
    public void Actualiser() => StateHasChanged();

    #endregion
}
