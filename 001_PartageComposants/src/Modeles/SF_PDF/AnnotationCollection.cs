/*
 * Groups annotations by kind into five lists, each serialized by Newtonsoft under a fixed JSON
 * name such as freeTextAnnotation or stampAnnotations. Every list starts empty rather than null.
 * NullValueHandling.Ignore skips the property when it is null: on output, a list set to null is
 * dropped, and on input, a JSON null leaves the empty default in place.
 */
namespace Partage.Composants.Modeles.SF_PDF;

using System.Collections.Generic;

using Newtonsoft.Json;

public class AnnotationCollection
{
    [JsonProperty(PropertyName = "freeTextAnnotation", NullValueHandling = NullValueHandling.Ignore)]
    public List<FreeTextAnnotation> FreeTextAnnotations { get; set; } = new List<FreeTextAnnotation>();

    [JsonProperty(PropertyName = "shapeAnnotation", NullValueHandling = NullValueHandling.Ignore)]
    public List<ShapeAnnotation> ShapeAnnotations { get; set; } = new List<ShapeAnnotation>();

    [JsonProperty(PropertyName = "signatureAnnotation", NullValueHandling = NullValueHandling.Ignore)]
    public List<SignatureAnnotation> SignatureAnnotations { get; set; } = new List<SignatureAnnotation>();

    [JsonProperty(PropertyName = "signatureInkAnnotation", NullValueHandling = NullValueHandling.Ignore)]
    public List<SignatureInkAnnotation> SignatureInkAnnotations { get; set; } = new List<SignatureInkAnnotation>();

    [JsonProperty(PropertyName = "stampAnnotations", NullValueHandling = NullValueHandling.Ignore)]
    public List<Stampannotation> StampAnnotations { get; set; } = new List<Stampannotation>();
}
