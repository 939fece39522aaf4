/*
 * Holds an annotation's lock and print flags and its whole-number size limits under camelCase JSON
 * names; every limit defaults to zero.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class AnnotationSettings
    {
        [JsonProperty("isLock")]
        public bool IsLock { get; set; }

        [JsonProperty("isPrint")]
        public bool IsPrint { get; set; }

        [JsonProperty("maxHeight")]
        public int MaxHeight { get; set; }

        [JsonProperty("maxWidth")]
        public int MaxWidth { get; set; }

        [JsonProperty("minHeight")]
        public int MinHeight { get; set; }

        [JsonProperty("minWidth")]
        public int MinWidth { get; set; }
    }
}
