// Stand-in for LitJson's JsonMapper (no LitJson here): hands on to System.Text.Json with public fields included.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        }
    }
}
