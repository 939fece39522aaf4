using Fluxor;

namespace Authentification.Store;

/// <summary>
/// État Fluxor de l'authentification
/// </summary>
[FeatureState]
public record AuthentificationState
{
    public Modeles.Authentification Authentification { get; init; } = new();
}

/// <summary>
/// Connexion réussie : l'authentification remplace celle de l'état
/// </summary>
public record ConnexionAction(Modeles.Authentification Authentification);

public static class AuthentificationReducers
{
    [ReducerMethod]
    public static AuthentificationState Connexion(AuthentificationState state, ConnexionAction action) =>
        state with { Authentification = action.Authentification };
}
