// Stand-in for SimpleJSON (JSON.Parse, JSONNode), handed on to System.Text.Json. A missing key
// gives an empty node whose string value is null; text that is not JSON parses to such an
// empty node too.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text ?? string.Empty))
					return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException)
			{
				return new JSONNode(null);
			}
		}
	}

	public class JSONNode
	{
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element)
		{
			this.element = element;
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				if (element != null && element.Value.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out child))
					return new JSONNode(child);
				return new JSONNode(null);
			}
		}

		/// <summary>The text of a string, number or boolean ("true"/"false"); "null" for null; "" for
		/// objects and arrays; null when missing.</summary>
		public string Value
		{
			get
			{
				if (element == null)
					return null;
				switch (element.Value.ValueKind)
				{
					case JsonValueKind.String: return element.Value.GetString();
					case JsonValueKind.Number: return element.Value.GetRawText();
					case JsonValueKind.True: return "true";
					case JsonValueKind.False: return "false";
					case JsonValueKind.Null: return "null";
					default: return string.Empty;
				}
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}
	}
}
