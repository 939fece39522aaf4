/*
 * Holds a certificate's details as plain strings and flags, plus the raw JSON kept in JsonValue. A
 * static helper turns a TypeCertificat into a singular or plural resource label. The Roles
 * property reads key usages out of JsonValue on each access. Type and Roles carry Newtonsoft's
 * JsonIgnore, so Newtonsoft serialization leaves them out.
 */
using System;
using System.Text;

using Newtonsoft.Json;

using SpanJson;

namespace Partage.Composants.Modeles;

public class Certificat
{
    public enum TypeCertificat
    {
        Logiciel,
        Locaux
    }

    public string Identifiant { get; set; } = "-1";
    public string MotdePasse { get; set; } = string.Empty;
    public string DelivreA { get; set; }
    public string DelivrePar { get; set; }
    public bool EstRevoque { get; set; }
    public string ExpireLe { get; set; }
    public bool Local { get; set; }
    public string NomConvivial { get; set; }
    public string NumeroSerie { get; set; }
    public string ElementLabel { get; set; }

    [JsonIgnore]
    public string Type { get; set; }

    public string JsonValue { get; set; }

    public static String GetLibelleTypeCertificat(TypeCertificat type, bool pluriels)
    {
        // Returns an empty string for any value outside the two cases, such as a TypeCertificat
        // cast from an undefined integer.
        if (pluriels)
        {
            switch (type)
            {
                case TypeCertificat.Logiciel:
                    return PartageResources.Logiciels;

                case TypeCertificat.Locaux:
                    return PartageResources.Locaux;
            }
        }
        else
        {
            switch (type)
            {
                case TypeCertificat.Logiciel:
                    return PartageResources.Logiciel;

                case TypeCertificat.Locaux:
                    return PartageResources.Local;
            }
        }

        return string.Empty;
    }

    [JsonIgnore]
    public string Roles
    {
        get
        {
            if (string.IsNullOrEmpty(JsonValue))
                return string.Empty;

            // SpanJson parses into a dynamic object, so Extensions and KeyUsages are looked up
            // only at runtime and are not checked when compiling.
            var element = SpanJson.JsonSerializer.Generic.Utf8.Deserialize<dynamic>(Encoding.UTF8.GetBytes(JsonValue));

            foreach (var extension in element.Extensions)
            {
                // Returns the KeyUsages of the first extension where reading it succeeds. The
                // empty catch skips any extension where that read throws. If none succeeds, the
                // getter falls through to an empty string.
                try
                {
                    return extension.KeyUsages;
                }
                catch
                {
                }
            }

            return string.Empty;
        }
    }
}
