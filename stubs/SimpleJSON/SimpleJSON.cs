// Stand-in for SimpleJSON (JSON, JSONNode, JSONObject, JSONArray): parses through System.Text.Json; a missing key gives a node that == null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static JSONNode Parse(string aJSON)
        {
            // Malformed text throws System.Text.Json's JsonException here. SimpleJSON's own parser
            // is looser and reads unquoted keys and values, for one.
            using var document = JsonDocument.Parse(aJSON, options);
            return From(document.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONObject();
                    foreach (var p in e.EnumerateObject()) o.Add(p.Name, From(p.Value));
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return new JSONNull();
            }
        }
    }

    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[string aKey] => new JSONMissing();
        public virtual JSONNode this[int aIndex] => new JSONMissing();
        public virtual string Value => string.Empty;
        public virtual int Count => 0;

        internal virtual double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;
        public int AsInt => (int)AsDouble;
        public float AsFloat => (float)AsDouble;
        public virtual JSONArray AsArray => this as JSONArray;

        internal virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public IEnumerator<JSONNode> GetEnumerator() => Children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal abstract void Write(StringBuilder sb);
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        internal static string Quote(string s) => "\"" + JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping) + "\"";

        internal bool IsNull => this is JSONNull || this is JSONMissing;

        public static implicit operator JSONNode(string s) => s == null ? new JSONNull() : new JSONString(s);
        public static implicit operator JSONNode(int n) => new JSONNumber(n);

        /// <summary>As upstream: JSON null and a missing key compare equal to null.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = a is null || a.IsNull, bNull = b is null || (b is JSONNode n && n.IsNull);
            return aNull && bNull || !aNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey] => aKey != null && dict.TryGetValue(aKey, out var n) ? n : new JSONMissing();
        public override int Count => dict.Count;
        internal override IEnumerable<JSONNode> Children => dict.Values;

        public void Add(string aKey, JSONNode aItem) => dict[aKey ?? System.Guid.NewGuid().ToString()] = aItem ?? new JSONNull();

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var p in dict)
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(Quote(p.Key)).Append(':');
                p.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONMissing();
        public override int Count => list.Count;
        internal override IEnumerable<JSONNode> Children => list;

        internal void Add(JSONNode aItem) => list.Add(aItem ?? new JSONNull());

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                list[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    sealed class JSONString : JSONNode
    {
        readonly string data;
        public JSONString(string data) { this.data = data; }
        public override string Value => data;
        internal override void Write(StringBuilder sb) => sb.Append(Quote(data));
    }

    sealed class JSONNumber : JSONNode
    {
        readonly double data;
        public JSONNumber(double data) { this.data = data; }
        public override string Value => data.ToString("R", CultureInfo.InvariantCulture);
        internal override double AsDouble => data;
        internal override void Write(StringBuilder sb) => sb.Append(Value);
    }

    sealed class JSONBool : JSONNode
    {
        readonly bool data;
        public JSONBool(bool data) { this.data = data; }
        public override string Value => data ? "true" : "false";
        internal override void Write(StringBuilder sb) => sb.Append(Value);
    }

    sealed class JSONNull : JSONNode
    {
        public override string Value => "null";
        internal override void Write(StringBuilder sb) => sb.Append("null");
    }

    /// <summary>What a missing key or index gives (upstream's lazy creator): == null, Value "", AsInt 0, AsArray empty.</summary>
    sealed class JSONMissing : JSONNode
    {
        public override JSONArray AsArray => new JSONArray();
        internal override void Write(StringBuilder sb) => sb.Append("null");
    }
}
