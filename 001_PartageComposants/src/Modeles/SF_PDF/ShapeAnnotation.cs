/*
 * Plain data for one shape annotation, whose geometry is its Bounds, its vertex points and its
 * optional label bounds. As an IAnnotation its identity is AnnotName and its kind is always
 * TypeAnnotation.Shape. Members typed object? take any value as given, with no structure enforced.
 */
using Newtonsoft.Json.Serialization;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class ShapeAnnotation :IAnnotation
    {
        public string[] AllowedInteractions { get; set; }
        public AnnotationSelectorSettings AnnotationSelectorSettings { get; set; }
        public AnnotationSettings AnnotationSettings {get;set;}
        public string AnnotName { get; set; }
        public string AnnotType { get; set; }
        public string Author { get; set; }
        public int BorderDashArray { get; set; }
        public string BorderStyle { get; set; }
        public Bounds Bounds { get; set; }
        public int CloudIntensity { get; set; }
        public object? Comments { get; set; }
        public object? CustomData { get; set; }
        public bool EnableShapeLabel { get; set; }
        public object? ExistingCustomData { get; set; }
        public string FillColor { get; set; }
        public object? FontColor { get; set; }
        public float FontSize { get; set; }
        public bool IsCloudShape { get; set; }
        public bool IsCommentLock { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPrint { get; set; }
        public object? LabelBorderColor { get; set; }
        public Labelbounds LabelBounds { get; set; }
        public object? LabelContent { get; set; }
        public object? LabelFillColor { get; set; }
        public object? LabelSettings { get; set; }
        public string LineHeadEnd { get; set; }
        public string LineHeadStart { get; set; }
        public string ModifiedDate { get; set; }
        public string Note { get; set; } 
        public float Opacity { get; set; }
        public object? RectangleDifference { get; set; }
        /// <summary>
        /// Kept as a string here, while Stampannotation stores its rotation as a float.
        /// </summary>
        public string RotateAngle { get; set; }
        public string ShapeAnnotationType { get; set; }
        public string State { get; set; }
        public string StateModel { get; set; }
        public string StrokeColor { get; set; }
        public string Subject { get; set; }
        public float Thickness { get; set; }
        /// <summary>
        /// Points in float coordinates, in array order; nothing here checks their count against the
        /// shape type.
        /// </summary>
        public Vertexpoint[] VertexPoints { get; set; }

        /// <summary>
        /// Returns AnnotName as stored, so the identity stays null until a name is set.
        /// </summary>
        public string GetId()
        {
            return AnnotName;
        }

        public TypeAnnotation GetTypeAnnotation() { return TypeAnnotation.Shape; }
    }

    /// <summary>
    /// Has the same fields as Location1 but is kept as a separate type.
    /// </summary>
    public class Vertexpoint
    {
        public bool IsEmpty { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
