// Stands in for UnitySerializer: writes an object graph to a file and reads it back, as JSON.
using System.IO;
using System.Text.Json;

namespace Serialization
{
	public static class UnitySerializer
	{
		/// <summary>
		/// Public fields and read/write properties are kept; read-only properties are computed, so
		/// they are left out.
		/// </summary>
		private static readonly JsonSerializerOptions sm_options = new JsonSerializerOptions
		{
			IncludeFields = true,
			IgnoreReadOnlyProperties = true,
		};

		/// <summary>
		/// Writes item, as its run-time type, to the file at path (replacing it).
		/// </summary>
		public static void SerializeToFilePath(object item, string path)
		{
			File.WriteAllText(path, JsonSerializer.Serialize(item, item.GetType(), sm_options));
		}

		/// <summary>
		/// Reads the file at path back; a missing or unreadable file gives default(T).
		/// </summary>
		public static T DeserializeFromFilePath<T>(string path)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(File.ReadAllText(path), sm_options);
			}
			catch (IOException)
			{
				return default(T);
			}
			catch (JsonException)
			{
				return default(T);
			}
		}
	}
}
