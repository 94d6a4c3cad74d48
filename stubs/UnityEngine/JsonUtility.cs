// Stand-in for UnityEngine.JsonUtility (engine): public fields of [Serializable] classes, enums as
// numbers.
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
	}
}
