// Stand-in for the SimpleJSON library: JSON.Parse, JSONNode and JSONArray, with the parsing handed
// on to System.Text.Json. A missing key or index reads as no text and 0; ToString gives JSON text.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) => JSONNode.Wrap(JsonDocument.Parse(aJSON).RootElement.Clone());
	}

	public class JSONNode
	{
		JsonElement element;

		internal static JSONNode Wrap(JsonElement e) =>
			e.ValueKind == JsonValueKind.Array ? new JSONArray { element = e } : new JSONNode { element = e };

		JsonValueKind Kind => element.ValueKind;

		public JSONNode this[string aKey] =>
			Kind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement v) ? Wrap(v) : new JSONNode();

		public JSONNode this[int aIndex] =>
			Kind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? Wrap(element[aIndex]) : new JSONNode();

		public int Count => Kind == JsonValueKind.Array ? element.GetArrayLength() : 0;

		/// <summary>A string's text, a number's or a boolean's JSON text, else no text.</summary>
		public string Value =>
			Kind == JsonValueKind.String ? element.GetString()
			: Kind == JsonValueKind.Number || Kind == JsonValueKind.True || Kind == JsonValueKind.False ? element.GetRawText() : "";

		public int AsInt => double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

		/// <summary>Null when this is not an array.</summary>
		public JSONArray AsArray => this as JSONArray;

		public override string ToString() => Kind == JsonValueKind.Undefined ? "" : element.GetRawText();

		public static implicit operator string(JSONNode d) => d?.Value;
	}

	public class JSONArray : JSONNode
	{
	}
}
