/*
 * List helpers that split a list into fixed-size chunks, deep-copy it through a Newtonsoft.Json
 * round trip, and compare two lists regardless of order.
 */
using Newtonsoft.Json;

namespace Partage.Helpers.Extensions;

public static class ListExtensions
{
    /// <summary>
    /// Items are grouped by index / chunkSize, so 5 items with chunkSize 2 give [0,1], [2,3], [4].
    /// A chunkSize of 0 throws DivideByZeroException.
    /// </summary>
    public static List<List<T>> ChunkBy<T>(this List<T> source, int chunkSize) =>
        [.. source.Select((x, i) => new { Index = i, Value = x })
        .GroupBy(x => x.Index / chunkSize)
        .Select(x => x.Select(v => v.Value).ToList())];

    /// <summary>
    /// Only what Newtonsoft.Json serializes and reads back survives the copy.
    /// </summary>
    public static List<T> Clone<T>(this List<T> source) =>
        JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(source));

    /// <summary>
    /// Two nulls are equal, and one null against a list is not. Order is ignored but counts matter:
    /// [1,1,2] against [1,2,2] has the same length, yet 1 appears twice versus once, which gives
    /// false.
    /// </summary>
    public static bool ContentEquals<T>(this List<T> source, List<T> secondList)
    {
        if (source == null && secondList == null)
        {
            return true;
        }

        if (source == null || secondList == null)
        {
            return false;
        }

        if (source.Count != secondList.Count)
        {
            return false;
        }

        // Chaque valeur doit revenir autant de fois dans les deux listes
        if (source.Any(item => source.Count(x => Equals(x, item)) != secondList.Count(x => Equals(x, item))))
        {
            return false;
        }

        if (typeof(T).IsPrimitive)
        {
            return source.All(secondList.Contains);
        }

        foreach (var item in source)
        {
            //nouvel entrant dans la liste qui n'existe pas dans la liste de comparaison
            var isMatch = false;

            foreach (var secondItem in secondList)
            {
                if (item!.Equals(secondItem!))
                {
                    isMatch = true;
                }
            }

            if (!isMatch)
            {
                return false;
            }
        }

        return true;
    }
}
