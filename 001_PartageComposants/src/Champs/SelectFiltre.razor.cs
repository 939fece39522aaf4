using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Helpers;
using Partage.Helpers.Modeles;

using ProfilHelper = Partage.Helpers.Services.ProfilRecherche;

namespace Partage.Composants.Champs;

/// <summary>
/// Le composant d'autocompletion des profils personnalisés
/// </summary>
public class SelectFiltre<TItem> : ComponentBase where TItem : IDossier
{
    #region Propriétés

    /// <summary>
    /// Le profil précedemment sélectionné. 
    /// Sert à rétablir le profil à la sélection du menu pour annuler la recherche personnalisée
    /// </summary>
    private ProfilRecherche precedent = null;

    /// <summary>
    /// La sélection
    /// </summary>
    private ProfilRecherche selection = null;

    private List<ProfilRecherche> derniersProfils = null;

    /// <summary>
    /// Le composant d'autocompletion
    /// </summary>
    private MudAutocomplete<ProfilRecherche> composant = null;

    /// <summary>
    /// Le libellé de la recherche avancée
    /// </summary>
    private string libelle = PartageResources.RechercheAvancee;

    /// <summary>
    /// La couleur du composant
    /// </summary>
    [Parameter]
    public Color Color { get; set; }

    /// <summary>
    /// La variante du composant
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = Variant.Outlined;

    /// <summary>
    /// Rediriger l'utilisateur sur la page
    /// pour faire une recherche personnalisé
    /// </summary>
    [Parameter]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// A la selection doit recevoir un ProfilRecherche
    /// </summary>
    [Parameter]
    public EventCallback<ProfilRecherche> OnSelectProfil { get; set; }

    [Parameter]
    public PageBase<TItem> Page { get; set; }

    /// <summary>
    /// La sélection
    /// </summary>
    public ProfilRecherche Selection
    {
        get
        {
            return selection;
        }
        set
        {
            // Identifier -2 is the entry that triggers the custom search, so it is never kept as
            // the previous profile; cancelling the custom search can then always fall back to a
            // real choice.
            if (selection?.Identifiant != -2)
            {
                precedent = selection;
            }

            selection = value;
            // Until a first ChargerProfils has finished, and during a reload, assigning Selection
            // only stores the value and raises no callback, so loading does not fire a search.
            if (chargerDossiers)
            {
                // The returned task is not awaited here, because a property setter cannot await.
                OnChangeProfil();
            }
        }
    }

    private bool chargerDossiers = false;

    #endregion

    #region Services

    [Inject]
    private ProfilHelper ClientProfil { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    #endregion

    #region Méthodes

    #region Méthodes publiques

    public ProfilRecherche ProfilSelectionneAvantRecherchePerso()
    {
        return precedent;
    }

    /// <summary>
    /// Remettre le profil par défaut à la sélection en mode personnalisé et recherche le dossier
    /// </summary>
    public async Task AnnulerProfilPerso()
    {
        // The previous profile is restored only if it is still in the list; restoring it raises no
        // callback because the previous search stays valid.
        if (precedent != null && Page.Profils.Any(p => p.Identifiant == precedent.Identifiant))
        {
            selection = precedent;
        }
        else
        {
            // Index 1 is used because index 0 may be the -2 entry. This needs at least two
            // profiles, or the indexer throws.
            selection = Page.Profils[1];
            await OnChangeProfil();
        }
    }

    /// <summary>
    /// Remettre le profil par défaut à la sélection en mode personnalisé et recherche le dossier
    /// </summary>
    public void ResetProfil()
    {
        // Index 1 is used for the same reason as in AnnulerProfilPerso. With a null Page this
        // yields null, but a list of fewer than two items throws.
        selection = Page?.Profils[1];
    }

    /// <summary>
    /// Prendre les profils et ajouter Filtre personnalisé à la fin
    /// </summary>
    public async Task ChargerProfils(bool reset = true, int idProfil = -1)
    {
        try
        {
            Page.Profils = await ClientProfil.ObtenirProfils(Page.IdModule, Page.Etat, false);
            // The selection made below, or by the caller after a reload, is the one for this list:
            // OnParametersSet leaves it as it is.
            derniersProfils = Page.Profils;
            libelle = $"{PartageResources.RechercheAvancee} : ";
            if (idProfil > 0)
            {
                // A requested identifier that is absent makes Selection null.
                Selection = Page.Profils.FirstOrDefault(p => p.Identifiant == idProfil);
            }
            // prendre le premier profil
            else if (Page.Profils.Count > 1 && Page.Profils.First().Identifiant == -2)
            {
                // When the -2 entry comes first, the first real profile at index 1 is chosen, so
                // loading never starts a custom search.
                Selection = Page.Profils[1];
            }
            else if (reset)
            {
                Selection = Page.Profils.First();
            }
        }
        finally
        {
            // This is set in finally so that later selections raise callbacks even if loading the
            // profiles failed.
            chargerDossiers = true;
        }
    }

    /// <summary>
    /// Mettre a jour l'affichage de Filtre
    /// </summary>
    public Task RechargerProfils(int idProfil = -1)
    {
        // The reload only refreshes the list: its Selection assignments raise no callback (the
        // flag is set again once ChargerProfils ends), and the caller chooses what the page loads.
        chargerDossiers = false;
        return ChargerProfils(false, idProfil);
    }

    /// <summary>
    /// Faire la sélection de Filtre personnalisé
    /// </summary>
    public async Task SelectionnerRechercheAvancee(int idProfil, bool rechargerProfil = false)
    {
        if (rechargerProfil)
        {
            await RechargerProfils(idProfil);
        }

        if (Page != null)
        {
            Page.Profils.ForEach(p => p.IsNouveau = false);
            // The field is assigned directly rather than through Selection, so no callback fires
            // and the previous profile is left unchanged.
            selection = Page.Profils.FirstOrDefault(p => p.Identifiant == idProfil);
        }
    }

    public void SupprimerSelectionRechercheAvancee()
    {
        // Supprimer l'élément personnalisé si il existe
        var profil = Page.Profils.Find(p => p.Identifiant == -3);
        if (profil is null)
        {
            return;
        }

        Page.Profils.Remove(profil);
    }

    #endregion

    #region Méthodes privés

    private Task OnChangeProfil()
    {
        // Choosing the -2 entry redirects the user through OnClick instead of selecting a profile.
        if (Selection.Identifiant == -2)
        {
            return OnClick.InvokeAsync();
        }

        return OnSelectProfil.InvokeAsync(Selection);
    }

    private string FiltreClass()
    {
        var nom = "autocomplete-filtre";
        if (Selection?.Identifiant == -3)
        {
            return $"{nom} filtre-personnalise";
        }

        return nom;
    }

    /// <summary>
    /// Fonction de recherche de satut dossier
    /// </summary>
    /// <param name="value">Valeur envoyé</param>
    private async Task<IEnumerable<ProfilRecherche>> FiltreItems(string value)
    {
        await Task.CompletedTask;

        // Hidden profiles are never suggested, even when the text is empty.
        var profils = Page.Profils.Where(p => !p.IsHidden).ToList();

        // faire une recherche vide si on enlève du texte
        return string.IsNullOrEmpty(value)
            ? profils
            : profils.Where(p => p.Libelle.Contains(value, System.StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Vérifier que la collection est la même que la précedente pour rafraichir le filtre quand c'est nécessaire
    /// </summary>
    protected override void OnParametersSet()
    {
        // When the user arrives from the dashboard, the selection is left as it is, so the profile
        // list is not applied over it.
        if (Page.IsNavigationDepuisTableauDeBord())
        {
            return;
        }

        // This is a reference comparison, so only a new list instance that ChargerProfils did not
        // load resets the selection; changes made inside the same list are not detected.
        if (Page.Profils is not null && Page.Profils != derniersProfils)
        {
            derniersProfils = Page.Profils;
            // The first profile with a positive identifier is preferred; otherwise the -1 entry is
            // used, or null if there is none.
            var profil = Page.Profils.FirstOrDefault(p => p.Identifiant > 0);
            if (profil is not null)
            {
                if (selection == null || selection.Identifiant != profil.Identifiant )
                {
                    selection = profil;
                }
            }
            else
            {
                selection = Page.Profils.FirstOrDefault(p => p.Identifiant == -1);
            }
        }

        base.OnParametersSet();
    }

    /// <summary>
    /// Construire l'affichage de l'autocompletion des profils
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "Class", "autocomplete-filtre-container");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(contenu =>
        {
            contenu.OpenComponent<MudAutocomplete<ProfilRecherche>>(3);
            contenu.AddComponentParameter(4, "Dense", true);
            contenu.AddComponentParameter(5, "Class", $"{FiltreClass()} autocomplete-filtre pr-2 mt-0");
            contenu.AddComponentParameter(6, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<ProfilRecherche>>>((valeur, _) => FiltreItems(valeur)));
            contenu.AddComponentParameter(7, "InputMode", InputMode.none);
            // A null value removes the limit, so every profile is listed.
            contenu.AddComponentParameter(8, "MaxItems", (int?)null);
            // With Strict set to false, the full list stays visible even when the text matches the
            // current value.
            contenu.AddComponentParameter(9, "Strict", false);
            contenu.AddComponentParameter(10, "ToStringFunc", new Func<ProfilRecherche, string>(e =>
            {
                if (e is null)
                {
                    return null;
                }

                // The "Filtrer :" prefix is dropped on small screens to save width.
                return Ui.IsSmallerThanMd() ? e.Libelle : $"Filtrer : {e.Libelle}";
            }));
            contenu.AddComponentParameter(11, "aria-label", "Filtre");
            contenu.AddComponentParameter(12, "Value", Selection);
            // This goes through the Selection setter so that the previous profile is recorded and
            // the callbacks run.
            contenu.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<ProfilRecherche>(this, valeur => Selection = valeur));
            contenu.AddAttribute(14, "ItemTemplate", (RenderFragment<ProfilRecherche>)(profil => element =>
            {
                element.AddContent(15, profil.Libelle);
                // A divider under the -2 entry separates it from the profiles that follow.
                if (profil.Identifiant == -2)
                {
                    element.OpenComponent<MudDivider>(16);
                    element.CloseComponent();
                }
            }));
            contenu.AddComponentReferenceCapture(17, reference => composant = (MudAutocomplete<ProfilRecherche>)reference);
            contenu.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion

    #endregion
}
