/*
 * Models a free-text annotation as a flat set of properties. It nests the selector, settings,
 * border, colour, font and bounds types from this namespace, and types loosely shaped members as
 * object. Through IAnnotation it exposes AnnotName as its identifier and reports
 * TypeAnnotation.FreeText as its kind. It holds no state beyond its properties and has no required
 * order of calls.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class FreeTextAnnotation : IAnnotation
    {
        public string[] AllowedInteractions { get; set; }
        public string AnnotationFlags { get; set; }
        public object AnnotationIntent { get; set; }
        public AnnotationSelectorSettings AnnotationSelectorSettings { get; set; }
        public AnnotationSettings AnnotationSettings { get; set; }
        public string AnnotName { get; set; }
        public string AnnotType { get; set; }
        public string Author { get; set; }
        public Border Border { get; set; }
        public Bordercolor BorderColor { get; set; }
        /// <summary>
        /// Bounds uses doubles throughout, unlike Rect, whose members are floats.
        /// </summary>
        public Bounds Bounds { get; set; }
        public object CalloutLines { get; set; }
        public Color Color { get; set; }
        public object Comments { get; set; }
        public object CreatedDate { get; set; }
        public object CustomData { get; set; }
        public object ExistingCustomData { get; set; }
        /// <summary>
        /// Colours appear in two forms: FillColor, FontColor and StrokeColor are strings, while
        /// BorderColor and Color are structured objects.
        /// </summary>
        public string FillColor { get; set; }
        public bool Flatten { get; set; }
        public bool FlattenPopups { get; set; }
        public Font Font { get; set; }
        public string FontColor { get; set; }
        public string FontFamily { get; set; }
        public float FontSize { get; set; }
        public string FreeTextAnnotationType { get; set; }
        public object InnerColor { get; set; }
        public bool IsCommentLock { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPrint { get; set; }
        public object Layer { get; set; }
        public string LineEndingStyle { get; set; }
        /// <summary>
        /// This Location is an untyped object, separate from the typed Location nested inside
        /// Bounds.
        /// </summary>
        public object Location { get; set; }
        public string MarkupText { get; set; }
        public string ModifiedDate { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public float Opacity { get; set; }
        public object Page { get; set; }
        public object PageTags { get; set; }
        public object ReviewHistory { get; set; }
        public float Rotate { get; set; }
        public string State { get; set; }
        public string StateModel { get; set; }
        public string StrokeColor { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string TextAlign { get; set; }
        public object TextMarkupColor { get; set; }
        public float Thickness { get; set; }

        /// <summary>
        /// The identifier comes from AnnotName, not Name, so an instance without AnnotName returns
        /// null.
        /// </summary>
        public string GetId()
            => AnnotName;

        /// <summary>
        /// Returns FreeText for every instance, whatever the FreeTextAnnotationType string holds.
        /// </summary>
        public TypeAnnotation GetTypeAnnotation()
            => TypeAnnotation.FreeText;
    }
}
