// Stand-in for the LitJson build the game was written against, handing on to System.Text.Json.
// A missing key (or a JSON null) gives an empty JsonData that compares equal to null and whose
// OutString is null, as StaticData expects.
using System.Text.Json.Nodes;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonNode.Parse(json));
        }
    }

    public class JsonData
    {
        readonly JsonNode node;

        public JsonData(JsonNode node) { this.node = node; }

        public JsonData this[int index]
        {
            get { return new JsonData(node is JsonArray a && index < a.Count ? a[index] : null); }
        }

        public JsonData this[string key]
        {
            get { return new JsonData(node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? v : null); }
        }

        public int Count
        {
            get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; }
        }

        public string OutString
        {
            get { return node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString(); }
        }

        public int OutInt
        {
            get { return node is JsonValue v && v.TryGetValue(out int i) ? i : int.Parse(OutString); }
        }

        public override string ToString() { return OutString; }

        public static bool operator ==(JsonData a, JsonData b)
        {
            return ((object)a == null || a.node == null) ? ((object)b == null || b.node == null) : ((object)b != null && a.node == b.node);
        }

        public static bool operator !=(JsonData a, JsonData b) { return !(a == b); }
    }
}
