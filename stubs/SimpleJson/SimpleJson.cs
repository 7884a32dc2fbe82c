// Stand-in for SimpleJson: JSON objects and parsing, handing the work to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>
    /// A JSON object; ToString gives its JSON text.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonSerializer.Serialize<Dictionary<string, object>>(this);
        }
    }

    /// <summary>
    /// A JSON array.
    /// </summary>
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return JsonSerializer.Serialize<List<object>>(this);
        }
    }

    public static class SimpleJson
    {
        /// <summary>
        /// An object becomes a JsonObject, an array a JsonArray, a number a long or a double;
        /// text that is not JSON throws.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj[p.Name] = Convert(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        array.Add(Convert(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
