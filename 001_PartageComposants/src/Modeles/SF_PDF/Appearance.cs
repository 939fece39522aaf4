/*
 * Pairs image data text with an import flag, named imagedata and isImport in JSON.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Appearance
    {
        [JsonProperty("imagedata")]
        public string Imagedata { get; set; }

        [JsonProperty("isImport")]
        public bool IsImport { get; set; }
    }
}
