// Stand-in for SimpleJSON's JSONNode: a node of a parsed JSON tree, over a System.Text.Json
// JsonElement. A missing key or index gives an empty node (Value "", AsInt 0, AsBool false) that
// compares equal to null, as does a JSON null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable<JSONNode>
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        internal static JSONNode From(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Array)
            {
                return new JSONArray(element);
            }
            return new JSONNode(element);
        }

        private bool IsNull
        {
            get
            {
                return element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null;
            }
        }

        /// <summary>
        /// An object's member by name; an empty node when there is none.
        /// </summary>
        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
                {
                    return From(child);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        /// <summary>
        /// An array's item by index; an empty node when there is none.
        /// </summary>
        public JSONNode this[int index]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
                {
                    return From(element[index]);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        /// <summary>
        /// The number of an array's items or an object's members; 0 for other nodes.
        /// </summary>
        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array:
                        return element.GetArrayLength();
                    case JsonValueKind.Object:
                        int count = 0;
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            count++;
                        }
                        return count;
                }
                return 0;
            }
        }

        /// <summary>
        /// The text of a string; the literal of a number or bool; "" otherwise.
        /// </summary>
        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return element.GetRawText();
                }
                return "";
            }
        }

        /// <summary>
        /// A number, or a string holding one; 0 otherwise.
        /// </summary>
        public double AsDouble
        {
            get
            {
                double result;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return 0;
            }
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        /// <summary>
        /// true, "true", or a non-zero number (or string holding one); false otherwise.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool result;
                if (bool.TryParse(Value, out result))
                {
                    return result;
                }
                return AsDouble != 0;
            }
        }

        /// <summary>
        /// This node as an array; null when it is not one.
        /// </summary>
        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        /// <summary>
        /// An array's items, or an object's member values.
        /// </summary>
        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (element.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in element.EnumerateArray())
                {
                    yield return From(item);
                }
            }
            else if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    yield return From(property.Value);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return IsNull ? "null" : element.GetRawText();
        }

        public static implicit operator string(JSONNode node)
        {
            return ReferenceEquals(node, null) ? null : node.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            JSONNode bNode = b as JSONNode;
            bool bNull = ReferenceEquals(b, null) || (!ReferenceEquals(bNode, null) && bNode.IsNull);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
