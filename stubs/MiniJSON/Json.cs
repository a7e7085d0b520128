// Stand-in for the MiniJSON parser, written for this project: Deserialize gives
// Dictionary<string,object>, List<object>, string, long, double, bool or null, handing the parsing
// on to System.Text.Json.
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Null for null, empty or malformed text.</summary>
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using JsonDocument document = JsonDocument.Parse(json);
				return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.TryGetInt64(out long l) ? l : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);
	}
}
