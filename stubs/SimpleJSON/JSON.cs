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

		/// <summary>The text of a string, else the JSON text (true, false, a number); null when missing.</summary>
		public string Value
		{
			get
			{
				if (element == null)
					return null;
				return element.Value.ValueKind == JsonValueKind.String ? element.Value.GetString() : element.Value.GetRawText();
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}
	}
}
