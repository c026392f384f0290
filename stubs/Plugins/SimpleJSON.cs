// Stand-in for SimpleJSON (a one-script JSON parser, not available here): a read-only node tree,
// the parsing handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var document = JsonDocument.Parse(aJSON))
                return JSONNode.Create(document.RootElement.Clone());
        }
    }

    /// <summary>A JSON value; enumerating it gives its members (an array's with empty keys).</summary>
    public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        internal readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        internal static JSONNode Create(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Object ? new JSONObject(element) : new JSONNode(element);
        }

        /// <summary>The member of that name, null when this is not an object or has no such member.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var value) ? Create(value) : null;
            }
        }

        public IEnumerable<string> Keys
        {
            get { return this.Select(pair => pair.Key); }
        }

        public JSONObject AsObject { get { return this as JSONObject; } }

        /// <summary>A string's text, a number's or other value's JSON text; null for JSON null.</summary>
        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Null: return null;
                    default: return ToString();
                }
            }
        }

        /// <summary>A number, or a string holding one, as an int; otherwise 0.</summary>
        public int AsInt
        {
            get
            {
                double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                return (int)d;
            }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }

        /// <summary>The node as compact JSON text.</summary>
        public override string ToString()
        {
            return JsonSerializer.Serialize(element);
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (element.ValueKind == JsonValueKind.Object)
                foreach (var p in element.EnumerateObject())
                    yield return new KeyValuePair<string, JSONNode>(p.Name, Create(p.Value));
            else if (element.ValueKind == JsonValueKind.Array)
                foreach (var item in element.EnumerateArray())
                    yield return new KeyValuePair<string, JSONNode>("", Create(item));
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JsonElement element) : base(element) { }
    }
}
