// Stand-in for the SimpleJSON plug-in (no registry serves it), over System.Text.Json. A missing key
// gives an empty node (null string, 0, Count 0); empty text parses to an empty node. ToString() gives
// the node's JSON text.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(string.IsNullOrWhiteSpace(aJSON) ? null : JsonNode.Parse(aJSON));
        }
    }

    public class JSONNode
    {
        readonly JsonNode node;
        internal JSONNode(JsonNode node) { this.node = node; }

        IEnumerable<JsonNode> Children()
        {
            if (node is JsonObject) return ((JsonObject)node).Select(p => p.Value);
            if (node is JsonArray) return (JsonArray)node;
            return Enumerable.Empty<JsonNode>();
        }

        public JSONNode this[string aKey]
        {
            // Read-only here, unlike SimpleJSON, whose key indexer can also set a child.
            get { JsonNode child = null; if (node is JsonObject) ((JsonObject)node).TryGetPropertyValue(aKey, out child); return new JSONNode(child); }
        }
        public JSONNode this[int aIndex] { get { return new JSONNode(Children().ElementAtOrDefault(aIndex)); } }
        public int Count { get { return Children().Count(); } }

        public string Value
        {
            get
            {
                string text;
                if (!(node is JsonValue)) return null;
                return ((JsonValue)node).TryGetValue(out text) ? text : node.ToJsonString();
            }
        }

        public override string ToString() { return node == null ? "" : node.ToJsonString(); }
        public IEnumerator<JSONNode> GetEnumerator() { foreach (JsonNode child in Children()) yield return new JSONNode(child); }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator int(JSONNode d) { int i; return d != null && int.TryParse(d.Value, out i) ? i : 0; }
    }
}
