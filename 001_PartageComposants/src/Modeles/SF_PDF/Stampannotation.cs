/*
 * Data for a stamp annotation, with identity AnnotName and kind TypeAnnotation.Stamp. Its lists,
 * nested settings and Rect are created up front and several strings default to empty, so a new
 * stamp has those members non-null while AnnotName, Author and others stay null. The JsonProperty
 * attributes come from Newtonsoft, so they rename keys only for Newtonsoft and not for
 * System.Text.Json.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Stampannotation : IAnnotation
    {
        public List<string> AllowedInteractions { get; set; } = new List<string>();
        public AnnotationSelectorSettings AnnotationSelectorSettings { get; set; } = new AnnotationSelectorSettings();
        public AnnotationSettings AnnotationSettings { get; set; } = new AnnotationSettings();
        public string AnnotName { get; set; }
        public string AnnotType { get; set; }
        public string Author { get; set; }
        /// <summary>
        /// The JSON key is spelled exactly as in this attribute; renaming the property does not
        /// change it, and only a key with this spelling fills the list when reading.
        /// </summary>
        [JsonProperty("Apperarance")]
        public List<Appearance> Appearance { get; set; } = new List<Appearance>();
        public object? Comments { get; set; }
        public object? CreationDate { get; set; }
        public object? CustomData { get; set; }
        public object? ExistingCustomData { get; set; }
        public string FillColor { get; set; } = "";
        public int Icon { get; set; }
        public bool IsCommentLock { get; set; }
        public bool IsDynamic { get; set; }
        public bool IsLocked { get; set; }
        public bool IsMaskedImage { get; set; }
        public bool IsPrint { get; set; }
        [JsonProperty("matrix")]
        public object? Matrix { get; set; }
        public string ModifiedDate { get; set; }
        public object? Name { get; set; }
        public string Note { get; set; } = "";
        public float Opacity { get; set; }
        [JsonProperty("pageNumber")] 
        public int PageNumber { get; set; }
        public Rect Rect { get; set; } = new Rect();
        public float RotateAngle { get; set; }
        public string State { get; set; } = "";
        public string StateModel { get; set; } = "";
        public string StampAnnotationtype { get; set; }
        public string StrokeColor { get; set; }
        public string Subject { get; set; } = "";

        public string GetId()
        {
            return AnnotName;
        }

        public TypeAnnotation GetTypeAnnotation() { return TypeAnnotation.Stamp; }
    }
}
