// Stand-in for the JSONObject library: parses JSON text with System.Text.Json and reads fields, array items and
// string values. Text that is not JSON gives an object without fields or items.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement e;

	JSONObject(JsonElement e) { this.e = e; }

	public JSONObject(string text)
	{
		try { e = JsonDocument.Parse(text).RootElement.Clone(); }
		catch (System.Exception) { }
	}

	// Depth and strictness settings are not modelled.
	public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict) : this(text) { }

	public static JSONObject Create(string text) { return new JSONObject(text); }
	public static JSONObject Create(string text, int maxDepth, bool storeExcessLevels, bool strict) { return new JSONObject(text); }

	// A string's value; other values give their JSON text.
	public string str => e.ValueKind == JsonValueKind.String ? e.GetString() : ToString();

	public int Count => e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0;

	public JSONObject this[int index] => new JSONObject(e[index]);

	public bool HasField(string name) { return GetField(name) != null; }

	public JSONObject GetField(string name)
	{
		JsonElement v;
		return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? new JSONObject(v) : null;
	}

	public override string ToString() { return e.ValueKind == JsonValueKind.Undefined ? "" : e.GetRawText(); }
}
