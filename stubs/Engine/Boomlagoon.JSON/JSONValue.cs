// Stand-in for Boomlagoon.JSON's JSONValue: one JSON value (string, number, object, array, boolean or null), written back as JSON by ToString.
using System;
using System.Globalization;
using System.Text;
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
        readonly string str;
        readonly double number;
        readonly JSONObject obj;
        readonly JSONArray array;
        readonly bool boolean;

        // a null string is JSON null
        public JSONValue(string value)
        {
            Type = value == null ? JSONValueType.Null : JSONValueType.String;
            str = value;
        }

        public JSONValue(double value)
        {
            Type = JSONValueType.Number;
            number = value;
        }

        public JSONValue(JSONObject value)
        {
            Type = value == null ? JSONValueType.Null : JSONValueType.Object;
            obj = value;
        }

        public JSONValue(JSONArray value)
        {
            Type = value == null ? JSONValueType.Null : JSONValueType.Array;
            array = value;
        }

        public JSONValue(bool value)
        {
            Type = JSONValueType.Boolean;
            boolean = value;
        }

        // The game reads one server field both ways (int.Parse(v.Str) and v.Number),
        // so a number answers its text and a string holding a number answers the number.
        public string Str
        {
            get
            {
                if (Type == JSONValueType.String) return str;
                if (Type == JSONValueType.Number) return number.ToString(CultureInfo.InvariantCulture);
                return null;
            }
        }

        /// <summary>
        /// In Boomlagoon, Str and Number are plain stored properties, so a number's Str is null and
        /// a string's Number is 0. The conversions here are this stub's own.
        /// </summary>
        public double Number
        {
            get
            {
                if (Type == JSONValueType.Number) return number;
                double d;
                if (Type == JSONValueType.String && double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                return 0;
            }
        }

        public JSONObject Obj { get { return obj; } }

        public JSONArray Array { get { return array; } }

        public bool Boolean { get { return boolean; } }

        public static implicit operator JSONValue(string value) { return new JSONValue(value); }

        public static implicit operator JSONValue(JSONObject value) { return new JSONValue(value); }

        public static implicit operator JSONValue(JSONArray value) { return new JSONValue(value); }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal void Write(StringBuilder sb)
        {
            switch (Type)
            {
                case JSONValueType.String: WriteString(sb, str); break;
                case JSONValueType.Number: sb.Append(number.ToString(CultureInfo.InvariantCulture)); break;
                case JSONValueType.Object: obj.Write(sb); break;
                case JSONValueType.Array: array.Write(sb); break;
                case JSONValueType.Boolean: sb.Append(boolean ? "true" : "false"); break;
                default: sb.Append("null"); break;
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // the value a whole text holds; null when the text is not JSON
        internal static JSONValue Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    return From(doc.RootElement);
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                return null;
            }
        }

        // reading is done by System.Text.Json; this turns its tree into ours
        internal static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return new JSONValue(e.GetString());
                case JsonValueKind.Number: return new JSONValue(e.GetDouble());
                case JsonValueKind.Object: return new JSONValue(JSONObject.From(e));
                case JsonValueKind.Array: return new JSONValue(JSONArray.From(e));
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                default: return new JSONValue((string)null);
            }
        }
    }
}
