// Replacement for SimpleJSON on System.Text.Json: JSON.Parse (null for empty or invalid text),
// node[int], node[string], Count, and implicit int and string (a missing value gives 0 and null).
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[int index]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength()
                    ? new JSONNode(element[index]) : null;
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value)
                    ? new JSONNode(value) : null;
            }
        }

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
                        foreach (JsonProperty p in element.EnumerateObject())
                        {
                            count++;
                        }
                        return count;
                    default:
                        return 0;
                }
            }
        }

        public static implicit operator int(JSONNode node)
        {
            if (node is null)
            {
                return 0;
            }
            if (node.element.ValueKind == JsonValueKind.Number)
            {
                return (int)node.element.GetDouble();
            }
            int.TryParse(node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : "", out int value);
            return value;
        }

        public static implicit operator string(JSONNode node)
        {
            if (node is null || node.element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
        }

        /// <summary>
        /// Comparison here is by reference alone, unlike SimpleJSON, whose == also counts a JSON
        /// null value and a missing key's placeholder as equal to null; here a missing key already
        /// gives a real null, but a node holding JSON null is not equal to null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !ReferenceEquals(a, b);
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

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    return new JSONNode(doc.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
