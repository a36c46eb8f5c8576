// Stand-in for SimpleJSON (JSONNode, JSONArray) with what ServerConfig uses. No registry serves the
// library, so this small replacement hands the parsing on to System.Text.Json. A missing key or a
// JSON null reads as an empty string, 0 or an empty array, and equals null.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>Throws on text that is not JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value;
                if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(aKey, out value)) value = default(JsonElement);
                return new JSONNode(value);
            }
        }

        /// <summary>
        /// A node that is not an array gives an empty JSONArray here, where SimpleJSON gives null.
        /// </summary>
        public JSONArray AsArray { get { return new JSONArray(element); } }

        public int AsInt
        {
            get
            {
                int value;
                if (element.ValueKind == JsonValueKind.Number) return element.TryGetInt32(out value) ? value : (int)element.GetDouble();
                return int.TryParse(Value, out value) ? value : 0;
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Undefined:
                    // A JSON null reads as an empty string here, while SimpleJSON's null node
                    // gives the text null.
                    case JsonValueKind.Null: return string.Empty;
                    default: return element.GetRawText();
                }
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return (object)d == null ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, string b)
        {
            bool missing = (object)a == null || a.element.ValueKind == JsonValueKind.Undefined || a.element.ValueKind == JsonValueKind.Null;
            return b == null ? missing : (object)a != null && a.Value == b;
        }

        public static bool operator !=(JSONNode a, string b)
        {
            return !(a == b);
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (element.ValueKind != JsonValueKind.Array) yield break;
            foreach (JsonElement item in element.EnumerateArray())
            {
                yield return new JSONNode(item);
            }
        }
    }
}
