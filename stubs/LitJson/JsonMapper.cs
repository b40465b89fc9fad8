// Stand-in for LitJson's JsonMapper (no LitJson here): hands on to System.Text.Json with public fields included.
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public class JsonMapper
    {
        private static readonly JsonSerializerOptions s_Options = CreateOptions();

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), s_Options);
        }

        private static JsonSerializerOptions CreateOptions()
        {
            var options = new JsonSerializerOptions
            {
                IncludeFields = true,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                WriteIndented = false,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };
            options.Converters.Add(new LenientInt());
            options.Converters.Add(new LenientLong());
            options.Converters.Add(new LenientBool());
            options.Converters.Add(new LenientString());
            return options;
        }

        // Whole numbers written as 3.0 (or "3") still read into int and long fields.
        private static double ReadNumber(ref Utf8JsonReader reader)
        {
            if (reader.TokenType == JsonTokenType.String)
            {
                return double.Parse(reader.GetString(), CultureInfo.InvariantCulture);
            }
            return reader.GetDouble();
        }

        private class LenientInt : JsonConverter<int>
        {
            public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt32(out int value))
                {
                    return value;
                }
                return (int)Math.Round(ReadNumber(ref reader));
            }

            public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
            {
                writer.WriteNumberValue(value);
            }
        }

        private class LenientLong : JsonConverter<long>
        {
            public override long Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt64(out long value))
                {
                    return value;
                }
                return (long)Math.Round(ReadNumber(ref reader));
            }

            public override void Write(Utf8JsonWriter writer, long value, JsonSerializerOptions options)
            {
                writer.WriteNumberValue(value);
            }
        }

        // true/false, 0/1 or "true"/"1".
        private class LenientBool : JsonConverter<bool>
        {
            public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.True:
                        return true;
                    case JsonTokenType.False:
                        return false;
                    case JsonTokenType.Number:
                        return reader.GetDouble() != 0;
                    default:
                        string text = reader.GetString();
                        return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
                }
            }

            public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
            {
                writer.WriteBooleanValue(value);
            }
        }

        // A number or bool where a string field stands is read as its text.
        private class LenientString : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.String:
                        return reader.GetString();
                    case JsonTokenType.Null:
                        return null;
                    case JsonTokenType.True:
                        return "true";
                    case JsonTokenType.False:
                        return "false";
                    default:
                        using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                        {
                            return doc.RootElement.GetRawText();
                        }
                }
            }

            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value);
            }
        }
    }
}
