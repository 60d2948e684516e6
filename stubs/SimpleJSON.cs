// Stand-in for the SimpleJSON add-on, handed on to System.Text.Json: index by position and key, an array's Count,
// string conversion both ways (a missing key reads as null) and assignment of a string.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonNode node;
		internal JSONNode(JsonNode node) { this.node = node; }

		public JSONNode this[int index] => new JSONNode(node is JsonArray a && index < a.Count ? a[index] : null);

		public JSONNode this[string key]
		{
			get => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? v : null);
			set { if (node is JsonObject o) o[key] = value?.node?.DeepClone(); }
		}

		public int Count => node is JsonArray a ? a.Count : 0;

		public static implicit operator string(JSONNode n) =>
			n?.node == null ? null : n.node is JsonValue v && v.TryGetValue<string>(out var s) ? s : n.node.ToJsonString();

		public static implicit operator JSONNode(string s) => new JSONNode(s == null ? null : JsonValue.Create(s));
	}

	public static class JSON
	{
		/// <summary>Gives null for empty input.</summary>
		public static JSONNode Parse(string text) => string.IsNullOrWhiteSpace(text) ? null : new JSONNode(JsonNode.Parse(text));
	}
}
