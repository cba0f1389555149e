// Stand-in for SimpleJSON, handed on to System.Text.Json: parses a document and reads its arrays and values.
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse (string text) {
			var root = JsonDocument.Parse (text).RootElement;
			return root.ValueKind == JsonValueKind.Array ? new JSONArray (root) : new JSONNode (root);
		}
	}

	public class JSONNode {
		protected JsonElement element;
		public JSONNode (JsonElement element) { this.element = element; }
		public string Value => element.ToString ();
	}

	public class JSONArray : JSONNode {
		public JSONArray (JsonElement element) : base (element) { }
		public int Count => element.GetArrayLength ();
		public JSONNode this [int index] => new JSONNode (element [index]);
	}
}
