// Stand-in for the LitJson library: the JsonMapper/JsonData reading and the JsonWriter that the game's web requests use,
// handing the work to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonNode.Parse(json));
        }
    }

    // A parsed JSON value: an object (string indexer, Keys), an array (int indexer) or a plain value.
    public class JsonData
    {
        readonly JsonNode node;

        public JsonData(JsonNode node) { this.node = node; }

        public JsonData this[string key]
        {
            get
            {
                JsonObject o = AsObject();
                JsonNode v;
                if (!o.TryGetPropertyValue(key, out v)) throw new KeyNotFoundException("The given key '" + key + "' was not present in the JSON object.");
                // A member that is JSON null gives a JsonData wrapping null here, whose ToString
                // is "", while LitJson's ToObject stores null itself, so its indexer returns null.
                return new JsonData(v);
            }
        }

        public JsonData this[int index] { get { return new JsonData(AsArray()[index]); } }

        public ICollection<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                foreach (KeyValuePair<string, JsonNode> p in AsObject()) keys.Add(p.Key);
                return keys;
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonArray) return ((JsonArray)node).Count;
                return AsObject().Count;
            }
        }

        JsonObject AsObject()
        {
            if (node is JsonObject) return (JsonObject)node;
            throw new System.InvalidOperationException("Instance of JsonData is not a dictionary");
        }

        JsonArray AsArray()
        {
            if (node is JsonArray) return (JsonArray)node;
            throw new System.InvalidOperationException("Instance of JsonData is not a list");
        }

        // A string gives its text, a number or bool its literal, an object or array its JSON, null "".
        public override string ToString()
        {
            if (node == null) return "";
            switch (node.GetValueKind())
            {
                case JsonValueKind.String: return node.GetValue<string>();
                case JsonValueKind.True: return "True";
                case JsonValueKind.False: return "False";
                // Objects and arrays give their JSON text here, while LitJson's JsonData gives the
                // fixed texts "JsonData object" and "JsonData array".
                case JsonValueKind.Object:
                case JsonValueKind.Array: return node.ToJsonString();
                default: return node.ToJsonString();
            }
        }
    }

    // Writes JSON text into the StringBuilder given, call by call.
    public class JsonWriter
    {
        readonly StringBuilder sb;
        readonly MemoryStream stream = new MemoryStream();
        readonly Utf8JsonWriter writer;

        public JsonWriter(StringBuilder sb)
        {
            this.sb = sb;
            writer = new Utf8JsonWriter(stream, new JsonWriterOptions { SkipValidation = false, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        void Flush()
        {
            writer.Flush();
            sb.Append(Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length));
            stream.SetLength(0);
        }

        public void WriteObjectStart() { writer.WriteStartObject(); Flush(); }
        public void WriteObjectEnd() { writer.WriteEndObject(); Flush(); }
        public void WriteArrayStart() { writer.WriteStartArray(); Flush(); }
        public void WriteArrayEnd() { writer.WriteEndArray(); Flush(); }
        public void WritePropertyName(string name) { writer.WritePropertyName(name); Flush(); }
        public void Write(string value) { if (value == null) writer.WriteNullValue(); else writer.WriteStringValue(value); Flush(); }
        public void Write(int value) { writer.WriteNumberValue(value); Flush(); }
        public void Write(long value) { writer.WriteNumberValue(value); Flush(); }
        /// <summary>
        /// A whole double is written as 5 here, while LitJson's writer adds ".0" and writes 5.0.
        /// </summary>
        public void Write(double value) { writer.WriteNumberValue(value); Flush(); }
        public void Write(bool value) { writer.WriteBooleanValue(value); Flush(); }
    }
}
