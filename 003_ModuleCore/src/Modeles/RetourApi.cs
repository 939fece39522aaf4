namespace Module.Core.Modeles;

/// <summary>
/// Réponse d'une API du socle web : la donnée, ou une erreur et son message
/// </summary>
public class RetourApi<T>
{
    public T Payload { get; set; } = default!;

    public bool Error { get; set; }

    public string Message { get; set; } = string.Empty;
}
