/*
 * Extension methods that wrap HttpClient calls for JSON, text, bytes and file uploads; most of
 * them turn a failed status code into a default or null result rather than an exception. JSON
 * bodies are parsed first with SpanJson and, when that throws, again with Newtonsoft.Json. The
 * RetourApi methods instead unwrap the Payload of a RetourApi envelope with System.Text.Json. The
 * cached GET variants share a protocol in the session cache: the key "chargement" + url marks a
 * load in progress, the url key holds the result, and later callers poll until the result appears.
 */
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Forms;
using Module.Core;
using Module.Core.Modeles;
using Newtonsoft.Json;

namespace Partage.Helpers.Extensions
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Shared by every ObtenirRetourApi call; case-insensitive matching lets a JSON key such as
        /// payload fill Payload and the members of T.
        /// </summary>
        private static JsonSerializerOptions jsonSerializerOptions =
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// GetStringAsync throws on a failed status instead of returning. An empty body gives
        /// false, and only a body that lowercases and trims to "true" gives true: " True\n" is
        /// true, "1" is false.
        /// </summary>
        public static async Task<bool> GetBoolAsync(this HttpClient httpClient, string url)
        {
            var result = await httpClient.GetStringAsync(url);
            if (string.IsNullOrEmpty(result))
            {
                return false;
            }

            return result.ToLower().Trim() == "true";
        }

        /// <summary>
        /// Returns the cached bytes for url, or downloads them once per session; while another call
        /// holds the loading mark, this one polls every 50 ms until the bytes appear.
        /// </summary>
        public static async Task<byte[]> GetBytesCacheAsync(
            this HttpClient httpClient,
            string url,
            CacheSession cacheSession
        )
        {
            var cleChargement = "chargement" + url;

            // The loading mark stays set after a successful download, so later calls enter this
            // loop and return the cached bytes on the first pass.
            while (cacheSession.Obtenir<bool>(cleChargement))
            {
                var byteArray = cacheSession.Obtenir<byte[]>(url);
                if (byteArray != null)
                {
                    return byteArray;
                }

                //On attend la fin du chargement avant d'aller plus loin
                await Task.Delay(50);
            }

            // Set before the request so that calls arriving meanwhile wait in the loop above
            // instead of sending the same request.
            cacheSession.Ajouter(cleChargement, true);
            try
            {
                var response = await httpClient.GetAsync(url);

                // A failed status returns null and drops the mark, so nothing is cached and a
                // later call tries again.
                if (!response.IsSuccessStatusCode)
                {
                    cacheSession.Supprimer(cleChargement);
                    return null;
                }

                var byteArrayToCache = await response.Content.ReadAsByteArrayAsync();

                cacheSession.Ajouter(url, byteArrayToCache);
                return byteArrayToCache;
            }
            catch
            {
                // Une requête en échec ne laisse pas la marque de chargement : l'appel suivant réessaie
                cacheSession.Supprimer(cleChargement);
                throw;
            }
        }

        /// <summary>
        /// Returns default for a failed status. Otherwise it parses the body bytes with SpanJson
        /// and, if that throws for any reason, parses the body again as text with Newtonsoft.Json,
        /// whose own exceptions propagate.
        /// </summary>
        public static async Task<T> GetJsonAsync<T>(this HttpClient httpClient, string url)
        {
            var response = await httpClient.GetAsync(url);

            if (!response.IsSuccessStatusCode)
            {
                return default;
            }

            var objet = default(T);
            try
            {
                objet = SpanJson.JsonSerializer.Generic.Utf8.Deserialize<T>(
                    await response.Content.ReadAsByteArrayAsync()
                );
            }
            catch (Exception)
            {
                objet = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }

            return objet ?? default;
        }

        /// <summary>
        /// Serializes body with Newtonsoft.Json as UTF-8 application/json and passes the response
        /// to GetObject, so a failed status yields default.
        /// </summary>
        public static async Task<T> PostJsonAsync<T>(this HttpClient httpClient, string url, object body)
        {
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(body),
                Encoding.UTF8,
                "application/json"
            );
            var result = await httpClient.PostAsync(url, stringContent);

            return await GetObject<T>(result);
        }

        /// <summary>
        /// Posts the given multipart content unchanged and does not dispose it.
        /// </summary>
        public static async Task<T> PostJsonAsync<T>(
            this HttpClient httpClient,
            string url,
            MultipartFormDataContent multipartFormDataContent
        )
        {
            var result = await httpClient.PostAsync(url, multipartFormDataContent);

            return await GetObject<T>(result);
        }

        /// <summary>
        /// Same as the JSON PostJsonAsync, but sent with PUT.
        /// </summary>
        public static async Task<T> PutJsonAsync<T>(this HttpClient httpClient, string url, object body)
        {
            var stringContent = new StringContent(
                JsonConvert.SerializeObject(body),
                Encoding.UTF8,
                "application/json"
            );
            var result = await httpClient.PutAsync(url, stringContent);

            return await GetObject<T>(result);
        }

        /// <summary>
        /// Same status check and SpanJson-then-Newtonsoft parsing as GetJsonAsync, shared by the
        /// POST and PUT helpers.
        /// </summary>
        private static async Task<T> GetObject<T>(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                return default;
            }
            var objet = default(T);

            try
            {
                objet = SpanJson.JsonSerializer.Generic.Utf8.Deserialize<T>(
                    await response.Content.ReadAsByteArrayAsync()
                );
            }
            catch (Exception)
            {
                objet = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }

            return objet ?? default;
        }

        /// <summary>
        /// Same loading-mark protocol as GetBytesCacheAsync, with the parsed object as the cached
        /// value.
        /// </summary>
        public static async Task<T> GetJsonCacheAsync<T>(
            this HttpClient httpClient,
            string url,
            CacheSession cacheSession
        )
        {
            var cleChargement = "chargement" + url;

            while (cacheSession.Obtenir<bool>(cleChargement))
            {
                var valeurEnCache = cacheSession.Obtenir<T>(url);
                if (valeurEnCache != null)
                {
                    return valeurEnCache;
                }

                //On attend la fin du chargement avant d'aller plus loin
                await Task.Delay(50);
            }

            cacheSession.Ajouter(cleChargement, true);
            try
            {
                var objet = await GetJsonAsync<T>(httpClient, url);
                // A null result, whether from a failed status or a null body, is not cached and
                // drops the mark, so the next call fetches again.
                if (objet == null)
                {
                    cacheSession.Supprimer(cleChargement);
                    return objet;
                }

                cacheSession.Ajouter(url, objet);

                return objet;
            }
            catch
            {
                cacheSession.Supprimer(cleChargement);
                throw;
            }
        }

        /// <summary>
        /// Same protocol for the raw body text; a failed status returns null without caching
        /// anything.
        /// </summary>
        public static async Task<string> GetStringCacheAsync(
            this HttpClient httpClient,
            string url,
            CacheSession cacheSession
        )
        {
            var cleChargement = "chargement" + url;

            while (cacheSession.Obtenir<bool>(cleChargement))
            {
                var valeurEnCache = cacheSession.Obtenir<string>(url);
                if (valeurEnCache != null)
                {
                    return valeurEnCache;
                }

                //On attend la fin du chargement avant d'aller plus loin
                await Task.Delay(50);
            }

            cacheSession.Ajouter(cleChargement, true);
            try
            {
                var response = await httpClient.GetAsync(url);

                if (!response.IsSuccessStatusCode)
                {
                    cacheSession.Supprimer(cleChargement);
                    return null;
                }

                var values = await response.Content.ReadAsStringAsync();
                cacheSession.Ajouter(url, values);
                return values;
            }
            catch
            {
                cacheSession.Supprimer(cleChargement);
                throw;
            }
        }

        public static async Task<HttpResponseMessage> UploadFile(
            this HttpClient httpClient,
            IBrowserFile fichier,
            string url,
            string name = "file"
        )
        {
            // A maxAllowedSize of long.MaxValue lifts the default size limit of OpenReadStream so
            // large files are read. The browser file's own name becomes the form file name.
            var streamContent = new StreamContent(fichier.OpenReadStream(maxAllowedSize: long.MaxValue));

            return await UploadFile(httpClient, streamContent, url, fichier.Name, name);
        }

        public static async Task<HttpResponseMessage> UploadFile(
            this HttpClient httpClient,
            byte[] contenu,
            string url,
            string fileName,
            string name = "file"
        )
        {
            // The using keeps the memory stream open until the awaited upload has finished and
            // disposes it afterwards.
            using var stream = new MemoryStream(contenu);
            var streamContent = new StreamContent(stream);

            return await UploadFile(httpClient, streamContent, url, fileName, name);
        }

        public static async Task<HttpResponseMessage> UploadFile(
            this HttpClient httpClient,
            StreamContent streamContent,
            string url,
            string fileName,
            string name = "file"
        )
        {
            // Disposing the multipart content after the post also disposes the stream content
            // added to it.
            using var content = new MultipartFormDataContent();

            // Each UTF-8 byte of the header value becomes one char, so an é in the name is carried
            // as the two chars U+00C3 and U+00A9 instead of one accented char.
            var contentDisposition = new string(
                Encoding.UTF8.GetBytes($"form-data; name=\"{name}\"; filename=\"{fileName}\"").Select(b => (char)b).ToArray()
            );
            streamContent.Headers.Add("Content-Disposition", contentDisposition);

            content.Add(streamContent);

            return await httpClient.PostAsync(url, content);
        }

        /// <summary>
        /// Removes both the cached value and the loading mark for url, so the next cached GET
        /// downloads again. It also removes what GetRetourApiCacheAsync stored for url. It always
        /// returns true.
        /// </summary>
        public static bool SupprimerCacheUrlSession(
            this HttpClient httpClient,
            string url,
            CacheSession cacheSession
        )
        {
            cacheSession.Supprimer(url);
            cacheSession.Supprimer("chargement" + url);

            return true;
        }

        /// <summary>
        /// Unlike the other cached methods, this one has no loading mark or polling. The unwrapped
        /// payload itself is stored under "chargement" + url and returned from there as long as it
        /// is not null.
        /// </summary>
        public static async Task<T> GetRetourApiCacheAsync<T>(
            this HttpClient httpClient,
            string url,
            CacheSession cacheSession
        )
        {
            var cleCache = "chargement" + url;

            var data = cacheSession.Obtenir<T>(cleCache);

            if (data is not null)
            {
                return data;
            }

            var response = await httpClient.GetAsync(url);

            // A failed status returns default and caches nothing.
            if (!response.IsSuccessStatusCode)
            {
                return default;
            }

            data = await ObtenirRetourApi<T>(response);

            cacheSession.Ajouter(cleCache, data);

            return data;
        }

        /// <summary>
        /// Uncached variant: a failed status gives default, otherwise the Payload of the RetourApi
        /// envelope.
        /// </summary>
        public static async Task<T> GetRetourApiAsync<T>(this HttpClient httpClient, string url)
        {
            var response = await httpClient.GetAsync(url);

            if (!response.IsSuccessStatusCode)
            {
                return default;
            }

            return await ObtenirRetourApi<T>(response);
        }

        /// <summary>
        /// Posts json serialized by Newtonsoft.Json and unwraps the RetourApi envelope of a
        /// successful response.
        /// </summary>
        public static async Task<T> PostRetourApiAsync<T>(this HttpClient httpClient, string url, object json)
        {
            var content = new StringContent(
                JsonConvert.SerializeObject(json),
                Encoding.UTF8,
                "application/json"
            );

            var response = await httpClient.PostAsync(url, content);

            if (!response.IsSuccessStatusCode)
            {
                return default;
            }

            return await ObtenirRetourApi<T>(response);
        }

        /// <summary>
        /// Reads the whole body as text and deserializes it as RetourApi&lt;T&gt;. A JSON null body
        /// gives default, while malformed JSON makes System.Text.Json throw.
        /// </summary>
        private static async Task<T> ObtenirRetourApi<T>(HttpResponseMessage response)
        {
            var retour = System.Text.Json.JsonSerializer.Deserialize<RetourApi<T>>(
                await response.Content.ReadAsStringAsync(),
                jsonSerializerOptions
            );

            return retour == null ? default : retour.Payload;
        }
    }
}
