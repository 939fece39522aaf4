/*
 * Defines five string constants used as web-option keys. Each value is camelCase and, except for
 * the last one, spells out its constant's name.
 */
namespace Partage.Composants.Modeles;

public class WebOptionsClefs
{
    public const string AUTORITES_AUTORISES = "autoritesAutorises";
    public const string AUTORITES_CACHEES = "autoritesCachees";
    public const string CERTIFICATS_AUTORISES = "certificatsAutorises";
    public const string CERTIFICATS_CACHES = "certificatsCaches";
    public const string AUTORISER_SIGNATAIRE_AFFICHAGE_CERTIF_MASQUES = "autoriserSignataireAffichageCertificatsMasques";
}
