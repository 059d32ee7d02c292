// Stand-in for JSONObject, the small third-party JSON script for Unity: builds, prints and parses
// JSON text. Parsing is done by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	/// <summary>Values of an array, or of an object in the order of keys.</summary>
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	/// <summary>The number value; same as n.</summary>
	public float f {
		get { return n; }
	}

	public JSONObject(Type type) {
		this.type = type;
	}

	/// <summary>
	/// Parses text. Empty or invalid text gives an empty object, so HasField is false and nothing
	/// throws.
	/// </summary>
	public JSONObject(string text) : this(text, true) {
	}

	/// <summary>The flag is kept for the callers' shape; parsing is the same either way.</summary>
	public JSONObject(string text, bool strict) {
		type = Type.OBJECT;
		if (string.IsNullOrWhiteSpace(text)) {
			return;
		}
		try {
			using (JsonDocument document = JsonDocument.Parse(text)) {
				Read(document.RootElement);
			}
		}
		catch (JsonException) {
			// Invalid text leaves the empty object.
		}
	}

	void Read(JsonElement element) {
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach (JsonProperty property in element.EnumerateObject()) {
				JSONObject value = new JSONObject(Type.NULL);
				value.Read(property.Value);
				keys.Add(property.Name);
				list.Add(value);
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach (JsonElement item in element.EnumerateArray()) {
				JSONObject value = new JSONObject(Type.NULL);
				value.Read(item);
				list.Add(value);
			}
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			// Parsed straight to float so a printed float comes back as the same float.
			n = float.Parse(element.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = element.GetBoolean();
			break;
		default:
			type = Type.NULL;
			break;
		}
	}

	public void AddField(string name, bool value) {
		JSONObject field = new JSONObject(Type.BOOL);
		field.b = value;
		AddField(name, field);
	}

	public void AddField(string name, int value) {
		AddField(name, (float)value);
	}

	public void AddField(string name, float value) {
		JSONObject field = new JSONObject(Type.NUMBER);
		field.n = value;
		AddField(name, field);
	}

	public void AddField(string name, string value) {
		JSONObject field = new JSONObject(value == null ? Type.NULL : Type.STRING);
		field.str = value;
		AddField(name, field);
	}

	void AddField(string name, JSONObject value) {
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(value);
	}

	public bool HasField(string name) {
		return type == Type.OBJECT && keys.Contains(name);
	}

	/// <summary>The field's value, or null when there is no such field.</summary>
	public JSONObject this[string name] {
		get {
			if (type != Type.OBJECT) {
				return null;
			}
			int index = keys.IndexOf(name);
			return index < 0 ? null : list[index];
		}
	}

	public JSONObject this[int index] {
		get { return list[index]; }
	}

	public string print(bool pretty = false) {
		StringBuilder text = new StringBuilder();
		Print(text, pretty, 0);
		return text.ToString();
	}

	public override string ToString() {
		return print();
	}

	void Print(StringBuilder text, bool pretty, int depth) {
		switch (type) {
		case Type.OBJECT:
		case Type.ARRAY:
			bool isObject = type == Type.OBJECT;
			text.Append(isObject ? '{' : '[');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0) {
					text.Append(',');
				}
				if (pretty) {
					text.Append('\n').Append('\t', depth + 1);
				}
				if (isObject) {
					PrintString(text, keys[i]);
					text.Append(pretty ? ": " : ":");
				}
				list[i].Print(text, pretty, depth + 1);
			}
			if (pretty && list.Count > 0) {
				text.Append('\n').Append('\t', depth);
			}
			text.Append(isObject ? '}' : ']');
			break;
		case Type.STRING:
			PrintString(text, str);
			break;
		case Type.NUMBER:
			// "R" gives the shortest text that parses back to the same float.
			text.Append(n.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL:
			text.Append(b ? "true" : "false");
			break;
		default:
			text.Append("null");
			break;
		}
	}

	static void PrintString(StringBuilder text, string value) {
		text.Append('"');
		foreach (char c in value) {
			switch (c) {
			case '"': text.Append("\\\""); break;
			case '\\': text.Append("\\\\"); break;
			case '\n': text.Append("\\n"); break;
			case '\r': text.Append("\\r"); break;
			case '\t': text.Append("\\t"); break;
			default:
				if (c < ' ') {
					text.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else {
					text.Append(c);
				}
				break;
			}
		}
		text.Append('"');
	}
}
