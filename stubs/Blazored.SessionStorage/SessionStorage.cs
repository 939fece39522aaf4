// Stand-in for the Blazored.SessionStorage package (not served by NuGet here): the members the
// project calls, storing JSON in the browser's sessionStorage through IJSRuntime.
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Blazored.SessionStorage;

public interface ISessionStorageService
{
    ValueTask SetItemAsync<T>(string key, T data);

    ValueTask<T?> GetItemAsync<T>(string key);
}

public class SessionStorageService : ISessionStorageService
{
    private readonly IJSRuntime jsRuntime;

    public SessionStorageService(IJSRuntime jsRuntime)
    {
        this.jsRuntime = jsRuntime;
    }

    /// <summary>
    /// Any key is accepted here, including null or blank, whereas the package's SetItemAsync and
    /// GetItemAsync throw ArgumentNullException for such a key.
    /// </summary>
    public ValueTask SetItemAsync<T>(string key, T data) =>
        jsRuntime.InvokeVoidAsync("sessionStorage.setItem", key, JsonSerializer.Serialize(data));

    public async ValueTask<T?> GetItemAsync<T>(string key)
    {
        var json = await jsRuntime.InvokeAsync<string?>("sessionStorage.getItem", key);

        return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json);
    }
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddBlazoredSessionStorage(this IServiceCollection services) =>
        services.AddScoped<ISessionStorageService, SessionStorageService>();
}
