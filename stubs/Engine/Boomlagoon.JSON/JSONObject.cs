// Stand-in for Boomlagoon.JSON's JSONObject: a JSON object keeping its keys in order, parsed from and written as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        readonly OrderedDictionary<string, JSONValue> values = new OrderedDictionary<string, JSONValue>();

        // null when the key is absent
        public JSONValue this[string key]
        {
            get
            {
                JSONValue value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        // a key added again takes the new value
        public void Add(string key, JSONValue value)
        {
            values[key] = value ?? new JSONValue((string)null);
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// In this stub a missing key gives 0. Boomlagoon's GetNumber instead logs an error and
        /// returns NaN.
        /// </summary>
        public double GetNumber(string key)
        {
            JSONValue value = this[key];
            return value == null ? 0 : value.Number;
        }

        public JSONArray GetArray(string key)
        {
            JSONValue value = this[key];
            return value == null ? null : value.Array;
        }

        public JSONObject GetObject(string key)
        {
            JSONValue value = this[key];
            return value == null ? null : value.Obj;
        }

        // null when the text is not a JSON object
        public static JSONObject Parse(string text)
        {
            JSONValue value = JSONValue.Parse(text);
            return value == null ? null : value.Obj;
        }

        internal static JSONObject From(JsonElement e)
        {
            JSONObject obj = new JSONObject();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                obj.Add(p.Name, JSONValue.From(p.Value));
            }
            return obj;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONValue> pair in values)
            {
                if (!first) sb.Append(',');
                first = false;
                JSONValue.WriteString(sb, pair.Key);
                sb.Append(':');
                pair.Value.Write(sb);
            }
            sb.Append('}');
        }
    }
}
