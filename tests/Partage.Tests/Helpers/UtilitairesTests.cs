/*
 * Unit tests of the static helpers and extensions in Partage.Helpers: date parsing and display,
 * enum descriptions, string checks and conversions, list chunking, cloning and comparison,
 * case-insensitive reads of ExpandoObject and JSON, file icons and sorted localisation lists. No
 * server or session is used; each check feeds literal input and compares the result.
 */
using System.ComponentModel;
using System.Dynamic;
using Partage.Helpers;
using Partage.Helpers.Extensions;

namespace Partage.Tests.Helpers;

public class UtilitairesTests
{
    private enum Couleur
    {
        /// <summary>
        /// Only Rouge carries a Description, so Vert shows the fallback to the member name.
        /// </summary>
        [Description("rouge vif")] Rouge = 1,
        Vert = 2
    }

    [Fact]
    public void DateUtils_lit_une_date_francaise_et_se_rabat_sur_l_an_2000()
    {
        // Unparsable or empty text falls back to 1 January 2000 instead of throwing.
        Assert.Equal(new DateTime(2000, 1, 1), DateUtils.ParserEnConsiderantDateFrancaise("pas une date"));
        Assert.Equal(new DateTime(2000, 1, 1), DateUtils.ParserEnConsiderantDateFrancaise(""));
        // 31/12 can only be read day first; .Date drops the time part.
        Assert.Equal(new DateTime(2024, 12, 31), DateUtils.ParserEnConsiderantDateFrancaise("31/12/2024 10:00:00").Date);

        Assert.Equal(string.Empty, DateUtils.DateHumanize(null));
        // A date ten days back, in the dd/MM/yyyy HH:mm:ss pattern, comes out as a relative phrase
        // followed by the date.
        var humanisee = DateUtils.DateHumanize(DateTime.Now.AddDays(-10).ToString("dd/MM/yyyy HH:mm:ss"));
        Assert.StartsWith("Créé il y a ", humanisee);
        Assert.Contains(" le ", humanisee);
    }

    [Fact]
    public void EnumUtils_trouve_par_description_puis_par_nom()
    {
        Assert.Equal(Couleur.Rouge, EnumUtils.ObtenirEnumParDescription<Couleur>("rouge vif"));
        Assert.Equal(Couleur.Vert, EnumUtils.ObtenirEnumParDescription<Couleur>("Vert"));
        // No match by description or by name gives null.
        Assert.Null(EnumUtils.ObtenirEnumParDescription<Couleur>("bleu"));
        // A non-enum type argument throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => EnumUtils.ObtenirEnumParDescription<int>("1"));

        Assert.Equal("rouge vif", Couleur.Rouge.ToDescription());
        Assert.Equal("Vert", Couleur.Vert.ToDescription());
        // Convert maps an integer to the member with that value, here 2 to Vert.
        Assert.Equal(Couleur.Vert, EnumUtils.Convert<Couleur>(2));
    }

    [Fact]
    public void StringExtensions_cas_limites()
    {
        // Null gives an empty string; longer text is cut to the count and gets "...", and text of
        // exactly that length is left as it is.
        Assert.Equal(string.Empty, ((string?)null).CouperChaine(3));
        Assert.Equal("abc...", "abcdef".CouperChaine(3));
        Assert.Equal("abc", "abc".CouperChaine(3));

        // Quotes and trailing spaces around the word are accepted.
        Assert.True("\"True\" ".EstBool());
        Assert.False("true, false et plus".EstBool());
        // A quoted 32-character hex string passes; the 31-character one fails.
        Assert.True("\"d41d8cd98f00b204e9800998ecf8427e\"".EstMd5());
        Assert.False("d41d8cd98f00b204e9800998ecf8427".EstMd5());
        // The text must parse into the given type: malformed JSON and an object where a list is
        // expected both fail.
        Assert.True("[1, 2]".EstJson<List<int>>());
        Assert.False("[1, \"a\"".EstJson<List<int>>());
        Assert.False("{\"a\": \"b\"}".EstJson<List<int>>());
        Assert.True("<a><b/></a>".EstXml());
        Assert.False("<a>".EstXml());
        Assert.True("YWJj".EstBase64());
        Assert.False("pas du base64 !".EstBase64());
        Assert.True("0123".EstNombre());

        // Like matches case-insensitively; "*" stands for any run of characters and "?" for
        // exactly one, so "12" fails "?".
        Assert.True("Dossier 12".Like("dossier*"));
        Assert.True("Dossier 1".Like("Dossier ?"));
        Assert.False("Dossier 12".Like("Dossier ?"));

        Assert.Equal("Eleve a l'ete", "Élève à l'été".SansAccent());
        Assert.Equal("abc", " a b\tc ".SansEspace());
        Assert.Equal("Été", "été".FirstLetterToUpper());
        Assert.Equal("É", "é".FirstLetterToUpper());
        // The comma is read as decimal separator; unparsable text gives 0.
        Assert.Equal(1.5, "1,5".ConvertToDouble());
        Assert.Equal(0, "n/a".ConvertToDouble());
    }

    [Fact]
    public void ListExtensions_decoupe_clone_et_compare()
    {
        // Five items in chunks of 2 give sizes 2, 2 and 1, the last chunk taking the remainder.
        var decoupe = new List<int> { 1, 2, 3, 4, 5 }.ChunkBy(2);
        Assert.Equal(new[] { 2, 2, 1 }, decoupe.Select(l => l.Count));

        var source = new List<CodeLibelle> { new("FR", "France") };
        // Clone copies the items too: renaming in the copy leaves the source unchanged.
        var copie = source.Clone();
        copie[0].Libelle = "Autre";
        Assert.Equal("France", source[0].Libelle);

        // Two nulls are equal, null against a list is not, and order is ignored while content and
        // count must match.
        Assert.True(((List<int>)null!).ContentEquals(null!));
        Assert.False(new List<int> { 1 }.ContentEquals(null!));
        Assert.False(new List<int> { 1 }.ContentEquals(new List<int> { 1, 2 }));
        Assert.True(new List<int> { 1, 2 }.ContentEquals(new List<int> { 2, 1 }));
        Assert.True(new List<string> { "a", "b" }.ContentEquals(new List<string> { "b", "a" }));
        Assert.False(new List<string> { "a", "b" }.ContentEquals(new List<string> { "a", "c" }));
    }

    [Fact]
    public void ExpandoObjectExtension_lit_sans_la_casse_et_refuse_une_propriete_absente()
    {
        dynamic objet = new ExpandoObject();
        objet.Libelle = "Dossier";

        // Lookup ignores case; a missing property throws KeyNotFoundException rather than
        // returning null.
        Assert.Equal("Dossier", ((ExpandoObject)objet).GetPropertyValueIgnoreCase("libelle"));
        Assert.Throws<KeyNotFoundException>(() => ((ExpandoObject)objet).GetPropertyValueIgnoreCase("etat"));
    }

    [Fact]
    public void FichierUtils_donne_l_icone_de_l_extension_ou_l_icone_generique()
    {
        // The extension is matched regardless of case; unknown or missing extensions share the
        // generic icon, and .doc and .docx share one icon.
        var pdf = FichierUtils.ObtenirIcone("Contrat.PDF");
        var generique = FichierUtils.ObtenirIcone("notes.txt");

        Assert.StartsWith("<path", pdf);
        Assert.NotEqual(pdf, generique);
        Assert.Equal(generique, FichierUtils.ObtenirIcone("sans-extension"));
        Assert.Equal(FichierUtils.ObtenirIcone("a.doc"), FichierUtils.ObtenirIcone("a.docx"));
    }

    [Fact]
    public void JsonUtils_ignore_la_casse_et_rend_la_valeur_par_defaut_sur_un_json_invalide()
    {
        // Property names are matched regardless of case; invalid JSON gives null, and Serialize
        // writes the "Code" name shown below.
        var lu = JsonUtils.Deserialize<CodeLibelle>("{\"code\":\"FR\",\"LIBELLE\":\"France\"}");

        Assert.Equal(("FR", "France"), (lu!.Code, lu.Libelle));
        Assert.Null(JsonUtils.Deserialize<CodeLibelle>("{pas du json"));
        Assert.Contains("\"Code\":\"FR\"", JsonUtils.Serialize(lu));
    }

    [Fact]
    public void Localisation_trie_les_pays_et_les_langues_par_libelle()
    {
        var pays = Localisation.Pays();
        var langues = Localisation.Langues();

        // Both lists come sorted by label and include their default entry.
        Assert.Equal(pays.Select(p => p.Libelle).Order(), pays.Select(p => p.Libelle));
        Assert.Contains(pays, p => p.Code == Localisation.PAYS_DEFAUT.Code);
        Assert.Equal(langues.Select(l => l.Libelle).Order(), langues.Select(l => l.Libelle));
        Assert.Contains(langues, l => l.Code == Localisation.LANGUE_DEFAUT.Code);
    }
}
