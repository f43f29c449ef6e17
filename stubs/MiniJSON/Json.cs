// Stand-in for MiniJSON (Json.Deserialize), handed on to System.Text.Json: the game parses only its
// saved arrays of whole numbers, so arrays become List<object> and numbers long.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Array)
				return e.GetInt64();
			List<object> list = new List<object>();
			foreach (JsonElement item in e.EnumerateArray())
				list.Add(Convert(item));
			return list;
		}
	}
}
