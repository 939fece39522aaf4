/*
 * String helpers for converting, truncating, detecting formats (bool, JSON, MD5, digits, Base64,
 * XML), wildcard matching and normalizing text. The detection methods mostly report bad input as
 * false rather than throwing.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Newtonsoft.Json;

namespace Partage.Helpers.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Commas become dots before an invariant-culture parse, so "12,5" gives 12.5. Text that still
    /// fails to parse yields 0, the value TryParse leaves in its out argument.
    /// </summary>
    public static double ConvertToDouble(this string text)
    {
        text = text.Replace(',', '.');

        double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var value);
        return value;
    }

    /// <summary>
    /// Keeps at most limite characters and appends "..." only when something was cut: "Bonjour"
    /// with 3 gives "Bon...". Null or empty input gives an empty string.
    /// </summary>
    public static string CouperChaine(this string? texte, int limite)
    {
        if (string.IsNullOrEmpty(texte)) return string.Empty;

        var result = texte.Substring(0, Math.Min(limite, texte.Length));

        if (texte.Length > limite) result += "...";

        return result;
    }

    /// <summary>
    /// Rejects anything over 10 characters before cleaning. It then ignores double quotes,
    /// surrounding spaces and case, so a quoted True counts as a bool.
    /// </summary>
    public static bool EstBool(this string value)
    {
        if (value.Length > 10) return false;

        value = value.Replace("\"", "").Trim().ToLower();
        return value == "true" || value == "false";
    }

    /// <summary>
    /// Requires the trimmed text to be wrapped in {} or [] and then to deserialize as T with
    /// Newtonsoft.Json. Any exception counts as not JSON.
    /// </summary>
    public static bool EstJson<T>(this string strInput)
    {
        if (string.IsNullOrWhiteSpace(strInput))
        {
            return false;
        }
        strInput = strInput.Trim();
        if ((!strInput.StartsWith("{") || !strInput.EndsWith("}")) && (!strInput.StartsWith("[") || !strInput.EndsWith("]")))
        {
            return false;
        }

        try
        {
            JsonConvert.DeserializeObject<T>(strInput);

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// The 31-to-39 length gate leaves room for surrounding quotes or spaces. The cleaned value
    /// must then be exactly 32 hex digits.
    /// </summary>
    public static bool EstMd5(this string value)
    {
        if (value.Length <= 30 || value.Length >= 40) return false;

        return Regex.IsMatch(value.Replace("\"", "").Trim(), @"^[0-9a-fA-F]{32}$");
    }

    /// <summary>
    /// Every char must be a Unicode decimal digit, so signs, separators and an empty string all
    /// give false.
    /// </summary>
    public static bool EstNombre(this string value) => !string.IsNullOrEmpty(value) && value.All(char.IsDigit);

    public static bool EstBase64(this string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value)) return false;

            Convert.FromBase64String(value);

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Removes backslash-escaped quotes and the two-char sequences backslash-r, backslash-n and
    /// backslash-t, plus one outer quote on each side, then lets XmlDocument parse the result. Only
    /// XmlException is turned into false.
    /// </summary>
    public static bool EstXml(this string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value)) return false;

            value = value.Replace("\\\"", "\"");
            value = value.Replace("\\r", "");
            value = value.Replace("\\n", "");
            value = value.Replace("\\t", "");
            if (value.StartsWith("\"")) value = value.Remove(0, 1);
            if (value.EndsWith("\"")) value = value.Remove(value.Length - 1, 1);

            var doc = new XmlDocument();
            doc.LoadXml(value);

            return true;
        }
        catch (XmlException)
        {
            return false;
        }
    }

    /// <summary>
    /// * matches any run of characters, newlines included, and ? matches one character, over the
    /// whole string and ignoring case: rapport*.pdf matches Rapport final.PDF. Every other pattern
    /// char is literal.
    /// </summary>
    public static bool Like(this string str, string pattern) =>
        new Regex(
            "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
            RegexOptions.Singleline | RegexOptions.IgnoreCase
        ).IsMatch(str);

    /// <summary>
    /// Decomposition splits each accented letter into its base letter plus a combining mark. The
    /// marks are dropped and the rest is recomposed, so Élève becomes Eleve.
    /// </summary>
    public static string SansAccent(this string text)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;

        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (var c in normalizedString)
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(c);

        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>
    /// Removes every whitespace char, inner ones included.
    /// </summary>
    public static string SansEspace(this string text) => new(text.Where(c => !char.IsWhiteSpace(c)).ToArray());

    /// <summary>
    /// Upper-cases only the first char with the current culture and leaves the rest untouched.
    /// </summary>
    public static string FirstLetterToUpper(this string text)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        if (text.Length == 0) return text;
        if (text.Length == 1) return $"{char.ToUpper(text[0])}";
        return $"{char.ToUpper(text[0])}{text[1..]}";
    }
}
