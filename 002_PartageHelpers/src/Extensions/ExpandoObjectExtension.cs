/*
 * Looks up an ExpandoObject member by name, ignoring case, through its dictionary view.
 */
using System.Dynamic;

namespace Partage.Helpers.Extensions;

public static class ExpandoObjectExtension
{
    public static object GetPropertyValueIgnoreCase(this ExpandoObject expando, string propertyName)
    {
        var dictionary = (IDictionary<string, object>)expando;

        // The first key that matches with ordinal ignore-case comparison wins. If no key matches,
        // KeyNotFoundException is thrown.
        var keyMatch = dictionary.Keys.FirstOrDefault(k => string.Equals(k, propertyName, StringComparison.OrdinalIgnoreCase));

        if (keyMatch != null)
        {
            return dictionary[keyMatch];
        }

        throw new KeyNotFoundException($"Property '{propertyName}' not found on ExpandoObject.");
    }
}
