// Stand-in for the Boomlagoon JSON library (the game renamed its object type JSONObjectNV): parses and writes JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }

    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; set; }
        public double Number { get; set; }
        public JSONObjectNV Obj { get; set; }
        public JSONArray Array { get; set; }
        public bool Boolean { get; set; }

        public JSONValue(JSONValueType type) { Type = type; }
        public JSONValue(string str) { Type = JSONValueType.String; Str = str; }
        public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
        public JSONValue(JSONObjectNV obj) { Type = JSONValueType.Object; Obj = obj; }
        public JSONValue(JSONArray array) { Type = JSONValueType.Array; Array = array; }

        public static implicit operator JSONValue(string str) => new JSONValue(str);
        public static implicit operator JSONValue(double number) => new JSONValue(number);
        public static implicit operator JSONValue(bool boolean) => new JSONValue(boolean);
        public static implicit operator JSONValue(JSONObjectNV obj) => new JSONValue(obj);
        public static implicit operator JSONValue(JSONArray array) => new JSONValue(array);

        public override string ToString() => JSONText.Write(this);
    }

    // A missing key gives "" for a string, 0 for a number, false for a boolean and null otherwise.
    public class JSONObjectNV : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        private readonly OrderedDictionary<string, JSONValue> values = new OrderedDictionary<string, JSONValue>();

        public void Add(string key, JSONValue value) => values[key] = value;
        public bool ContainsKey(string key) => values.ContainsKey(key);

        public JSONValue GetValue(string key)
        {
            JSONValue value;
            values.TryGetValue(key, out value);
            return value;
        }

        public string GetString(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? string.Empty : value.Str;
        }

        public double GetNumber(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? 0 : value.Number;
        }

        public bool GetBoolean(string key)
        {
            JSONValue value = GetValue(key);
            return value != null && value.Boolean;
        }

        public JSONObjectNV GetObject(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? null : value.Obj;
        }

        public JSONArray GetArray(string key)
        {
            JSONValue value = GetValue(key);
            return value == null ? null : value.Array;
        }

        // Null when the text is not valid JSON or not an object.
        public static JSONObjectNV Parse(string text)
        {
            JSONValue value = JSONText.Read(text);
            return value == null ? null : value.Obj;
        }

        public override string ToString() => JSONText.Write(new JSONValue(this));

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> values = new List<JSONValue>();

        public void Add(JSONValue value) => values.Add(value);

        public JSONValue this[int index] { get => values[index]; set => values[index] = value; }

        public int Length => values.Count;

        // Null when the text is not valid JSON or not an array.
        public static JSONArray Parse(string text)
        {
            JSONValue value = JSONText.Read(text);
            return value == null ? null : value.Array;
        }

        public override string ToString() => JSONText.Write(new JSONValue(this));

        public IEnumerator<JSONValue> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // Reading is handed to System.Text.Json; the document is copied into the types above.
    internal static class JSONText
    {
        private static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        private static readonly JsonWriterOptions WriteOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static JSONValue Read(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text.TrimStart('\uFEFF'), ReadOptions))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static JSONValue Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObjectNV obj = new JSONObjectNV();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.Add(property.Name, Convert(property.Value));
                    }
                    return new JSONValue(obj);
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Convert(item));
                    }
                    return new JSONValue(array);
                case JsonValueKind.String:
                    return new JSONValue(element.GetString());
                case JsonValueKind.Number:
                    return new JSONValue(element.GetDouble());
                case JsonValueKind.True:
                    return new JSONValue(true);
                case JsonValueKind.False:
                    return new JSONValue(false);
                default:
                    return new JSONValue(JSONValueType.Null);
            }
        }

        public static string Write(JSONValue value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriteOptions))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, JSONValue value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            switch (value.Type)
            {
                case JSONValueType.String:
                    if (value.Str == null) writer.WriteNullValue();
                    else writer.WriteStringValue(value.Str);
                    break;
                case JSONValueType.Number:
                    // JSON has no NaN or infinity.
                    writer.WriteNumberValue(double.IsFinite(value.Number) ? value.Number : 0);
                    break;
                case JSONValueType.Boolean:
                    writer.WriteBooleanValue(value.Boolean);
                    break;
                case JSONValueType.Object:
                    if (value.Obj == null)
                    {
                        writer.WriteNullValue();
                        break;
                    }
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JSONValue> pair in value.Obj)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case JSONValueType.Array:
                    if (value.Array == null)
                    {
                        writer.WriteNullValue();
                        break;
                    }
                    writer.WriteStartArray();
                    foreach (JSONValue item in value.Array)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }
    }
}
