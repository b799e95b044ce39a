// Stand-in for the SimpleJSON library: the members the game's scripts call, handing on to
// System.Text.Json. Not the library itself.
using System.Text.Json;

namespace SimpleJSON {

	public static class JSON {
		public static JSONNode Parse(string json) {
			return new JSONNode(JsonDocument.Parse(json).RootElement.Clone());
		}
	}

	/// <summary>
	/// A missing index or key gives an empty node: Value "", AsInt 0, AsBool false.
	/// </summary>
	public class JSONNode {
		readonly JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		public JSONNode this[int i] {
			get { return new JSONNode(i < Count && element.ValueKind == JsonValueKind.Array ? element[i] : default); }
		}

		public JSONNode this[string key] {
			get { return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? v : default); }
		}

		public int Count {
			get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
		}

		public string Value {
			get {
				return element.ValueKind == JsonValueKind.String ? element.GetString()
					: element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null ? "" : element.GetRawText();
			}
		}

		public int AsInt { get { return int.TryParse(Value, out int v) ? v : 0; } }

		public bool AsBool { get { return bool.TryParse(Value, out bool v) && v; } }
	}

}
