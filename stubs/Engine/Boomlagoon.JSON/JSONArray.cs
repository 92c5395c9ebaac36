// Stand-in for Boomlagoon.JSON's JSONArray: a JSON array, parsed from and written as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONArray : IEnumerable<JSONValue>
    {
        readonly List<JSONValue> values = new List<JSONValue>();

        /// <summary>
        /// This stub's indexer is read-only, while the library's also has a setter.
        /// </summary>
        public JSONValue this[int index]
        {
            get { return values[index]; }
        }

        public int Length
        {
            get { return values.Count; }
        }

        public void Add(JSONValue value)
        {
            // A null argument is stored as a JSONValue built from a null string, whereas the
            // library's Add stores the argument unchanged.
            values.Add(value ?? new JSONValue((string)null));
        }

        // null when the text is not a JSON array
        public static JSONArray Parse(string text)
        {
            JSONValue value = JSONValue.Parse(text);
            return value == null ? null : value.Array;
        }

        internal static JSONArray From(JsonElement e)
        {
            JSONArray array = new JSONArray();
            foreach (JsonElement item in e.EnumerateArray())
            {
                array.Add(JSONValue.From(item));
            }
            return array;
        }

        public IEnumerator<JSONValue> GetEnumerator()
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
            sb.Append('[');
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0) sb.Append(',');
                values[i].Write(sb);
            }
            sb.Append(']');
        }
    }
}
