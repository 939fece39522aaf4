/*
 * Data for an ink signature that carries the same bookkeeping fields as the other annotation
 * types, such as author, lock, print and state, with identity AnnotName and kind
 * TypeAnnotation.SignatureInk. It holds both AnnotationType and AnnotType as two separate strings,
 * and nothing here keeps them in step.
 */
using Newtonsoft.Json.Serialization;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class SignatureInkAnnotation : IAnnotation
    {
        public string[] AllowedInteractions { get; set; }
        public AnnotationSelectorSettings AnnotationSelectorSettings { get; set; }
        public AnnotationSettings AnnotationSettings { get; set; }
        public string AnnotationType { get; set; }
        public string AnnotName { get; set; }
        public string AnnotType { get; set; }
        public string Author { get; set; }
        public Bounds Bounds { get; set; }
        public object? Comments { get; set; }
        public object? CustomData { get; set; }
        public object? ExistingCustomData { get; set; }
        public bool IsCommentLock { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPrint { get; set; }
        public string ModifiedDate { get; set; }
        /// <summary>
        /// Typed object? here, where ShapeAnnotation and Stampannotation use a string.
        /// </summary>
        public object? Note { get; set; }
        public float Opacity { get; set; }
        public float PageNumber { get; set; }
        public string PathData { get; set; }
        public string State { get; set; }
        public string StateModel { get; set; }
        public string StrokeColor { get; set; }
        public string Subject { get; set; }
        public float Thickness { get; set; }

        public string GetId()
        {
            return AnnotName;
        }

        public TypeAnnotation GetTypeAnnotation() { return TypeAnnotation.SignatureInk; }
    }

    /// <summary>
    /// A width and a height in doubles with an emptiness flag, unlike the float geometry of the
    /// other types here.
    /// </summary>
    public class Size
    {
        public bool IsEmpty { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
