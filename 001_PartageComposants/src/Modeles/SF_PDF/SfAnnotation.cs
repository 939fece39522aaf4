/*
 * Pairs a nullable Annotation string and IdAnnotation with a TypeAnnotation kind.
 */
namespace Partage.Composants.Modeles.SF_PDF;


public class SfAnnotation
{
    public string? Annotation {get;set;}

    public string? IdAnnotation {get;set;}

    public TypeAnnotation TypeAnnotation {get;set;}
}
