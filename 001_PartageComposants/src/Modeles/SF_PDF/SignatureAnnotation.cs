/*
 * Data for a drawn signature whose IAnnotation identity is SignatureName rather than the AnnotName
 * used by the other annotation types, with its kind always TypeAnnotation.Signature. Its page
 * number is a float, unlike Stampannotation's int.
 */
using Newtonsoft.Json.Serialization;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class SignatureAnnotation : IAnnotation
    {
        public string AnnotationType { get; set; }
        public Bounds Bounds { get; set; }
        public object?  ExistingCustomData { get; set; }
        public string FontFamily { get; set; }
        public float FontSize { get; set; }
        public float Opacity { get; set; }
        public float PageNumber { get; set; }
        public string PathData { get; set; }
        public string SignatureName { get; set; }
        public string StrokeColor { get; set; }
        public float Thickness { get; set; }

        public string GetId()
        {
            return SignatureName;
        }

        public TypeAnnotation GetTypeAnnotation() { return TypeAnnotation.Signature; }
    }
}
