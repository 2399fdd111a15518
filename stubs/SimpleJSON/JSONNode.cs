// SimpleJSON stand-in (not the SimpleJSON library): JSONNode over System.Text.Json, only what the game reads.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        // Undefined (missing key) when the element is absent.
        readonly JsonElement m_element;
        readonly bool m_defined;

        JSONNode(JsonElement element, bool defined) { m_element = element; m_defined = defined; }

        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return new JSONNode(doc.RootElement.Clone(), true);
        }

        // A missing key (or a non-object) gives an empty node whose values read as 0 / "".
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (m_defined && m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(aKey, out child))
                    return new JSONNode(child, true);
                return new JSONNode(default(JsonElement), false);
            }
        }

        public string Value
        {
            get
            {
                if (!m_defined) return "";
                switch (m_element.ValueKind)
                {
                    case JsonValueKind.String: return m_element.GetString();
                    case JsonValueKind.Number: return m_element.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return "";
                }
            }
        }

        // Numbers and numeric strings; anything else is 0.
        public int AsInt
        {
            get
            {
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
                return 0;
            }
        }

        public override string ToString() { return m_defined ? m_element.GetRawText() : ""; }
    }
}
