/*
 * Annotations expose a kind, one of five enum values, and a string identifier.
 */
namespace Partage.Composants.Modeles.SF_PDF;

public interface IAnnotation
{
    public TypeAnnotation GetTypeAnnotation();

    public string GetId();
}

public enum TypeAnnotation
{
    Stamp,
    SignatureInk,
    Shape,
    FreeText,
    Signature
}
