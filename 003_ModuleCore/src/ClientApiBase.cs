namespace Module.Core;

/// <summary>
/// Base des clients d'API du socle web : porte le client HTTP de la session
/// </summary>
public abstract class ClientApiBase
{
    protected HttpClient HttpClient { get; }

    protected ClientApiBase(HttpClient httpClient)
    {
        HttpClient = httpClient;
    }
}
