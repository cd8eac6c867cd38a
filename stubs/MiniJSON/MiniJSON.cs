// Stands in for the small JSON helper the game carries (UserJson.MiniJSON). The parsing is handed on
// to the framework's System.Text.Json; the result comes in the helper's shapes: an object is a
// Hashtable, an array an ArrayList, a number a double, then string, bool or null.
using System.Collections;
using System.Text.Json;

namespace UserJson
{
	public class MiniJSON
	{
		private static readonly JsonDocumentOptions mOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>
		/// Parses a JSON text into Hashtable / ArrayList / string / double / bool / null. Text that is
		/// not JSON (or null) gives null.
		/// </summary>
		public static object jsonDecode(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, mOptions))
				{
					return toValue(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object toValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = toValue(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(toValue(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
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
