// Stand-in for the MiniJSON parser: the parsing is handed to System.Text.Json (MiniJSON is not on
// this machine).
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Arrays become List&lt;object&gt;, objects Dictionary&lt;string, object&gt;, numbers long
        /// (integers) or double, and the rest string, bool or null. Null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, options)) return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                default: return null;
            }
        }
    }
}
