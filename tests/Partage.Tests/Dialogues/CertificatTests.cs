/*
 * Checks two parts of Certificat: the type label, singular or plural, with an empty string for a
 * value that has no label, and Roles, which reads the KeyUsages of the first entry in the JSON
 * Extensions array that has one.
 */
using Partage.Composants.Modeles;

namespace Partage.Tests.Dialogues;

public class CertificatTests
{
    [Fact]
    public void GetLibelleTypeCertificat_donne_le_libelle_au_singulier_ou_au_pluriel()
    {
        Assert.Equal("Logiciel", Certificat.GetLibelleTypeCertificat(Certificat.TypeCertificat.Logiciel, false));
        Assert.Equal("Logiciels", Certificat.GetLibelleTypeCertificat(Certificat.TypeCertificat.Logiciel, true));
        Assert.Equal("Local", Certificat.GetLibelleTypeCertificat(Certificat.TypeCertificat.Locaux, false));
        Assert.Equal("Locaux", Certificat.GetLibelleTypeCertificat(Certificat.TypeCertificat.Locaux, true));
        // 9 has no label case, so the result is an empty string rather than an exception.
        Assert.Equal("", Certificat.GetLibelleTypeCertificat((Certificat.TypeCertificat)9, true));
    }

    [Fact]
    public void Roles_lit_les_usages_de_la_premiere_extension_qui_en_a()
    {
        string Roles(string jsonValue) => new Certificat { JsonValue = jsonValue }.Roles;

        // The first extension has no KeyUsages and is skipped. The second supplies the result, and
        // the third is never read.
        Assert.Equal("NonRepudiation", Roles("""{"Extensions":[{"Oid":"2.5.29.19"},{"Oid":"2.5.29.15","KeyUsages":"NonRepudiation"},{"KeyUsages":"KeyCertSign"}]}"""));
        Assert.Equal("", Roles("""{"Extensions":[{"Oid":"2.5.29.19"}]}"""));
        // Null JSON gives an empty string.
        Assert.Equal("", Roles(null!));
    }
}
