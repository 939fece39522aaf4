// Stand-in for the SpanJson package (not served by NuGet here): the one call the project makes,
// handed on to Newtonsoft.Json. A dynamic result is made of ExpandoObjects and lists, so its
// members read as dynamic, a missing member throws, and its leaves are plain values.
using System.Dynamic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SpanJson;

public static class JsonSerializer
{
    public static class Generic
    {
        public static class Utf8
        {
            public static T Deserialize<T>(byte[] input)
            {
                var json = Encoding.UTF8.GetString(input);
                if (typeof(T) == typeof(object) && json.TrimStart().StartsWith('{'))
                {
                    return (T)(object)JsonConvert.DeserializeObject<ExpandoObject>(json, new ExpandoObjectConverter())!;
                }

                return JsonConvert.DeserializeObject<T>(json)!;
            }
        }
    }
}
