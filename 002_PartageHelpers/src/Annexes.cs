/*
 * Asks the API for an annex URL: the id, hash and base index are posted as JSON to api/annexe/url,
 * and the JSON string in the reply is returned. An empty string stands for invalid input or a
 * failed call.
 */
using Newtonsoft.Json;
using Module.Core;
using System.Text;
using System.Net.Http.Headers;
using System.Text.Json;

namespace Partage.Helpers;

public class Annexes : ClientApiBase
{
    public Annexes(HttpClient httpClient) : base(httpClient)
    {
    }

    public async Task<string> GetUrlAnnexe(int id, string hash, int idBase = -1)
    {
        // Rejects a non-positive id or an empty hash before any request is sent.
        if (id <= 0 || string.IsNullOrEmpty(hash)) {
            return String.Empty;
        }
        
        var content = new StringContent(
            JsonConvert.SerializeObject(new 
                {
                    Id = id,
                    Hash = hash,
                    IdBase = idBase
                }
            ),
            Encoding.UTF8,
            "application/json"
        );
        var response = await HttpClient.PostAsync("api/annexe/url", content);
        
        if (response == null || !response.IsSuccessStatusCode)
        {
            return String.Empty;
        }
                
        return JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync())!;
    }
}
