// Stand-in for UnityEngine.JsonUtility (headless): Unity's field rules (public or [SerializeField] instance fields, no properties).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Follows Unity's field rules, but among the engine's own structs only Vector2, Vector3 and
    /// Color are written or read. Fields of other engine structs, such as Rect or Quaternion, are
    /// left out here, while Unity serializes them.
    /// </summary>
    public static class JsonUtility
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Unity refuses to create a new MonoBehaviour or ScriptableObject here and throws.
            // This stub builds one anyway, through a parameterless constructor or as an
            // uninitialized object.
            object obj = Create(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Fill(doc.RootElement, objectToOverwrite);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Serialized fields, base class first, stopping at the engine's own base classes.</summary>
        static List<FieldInfo> Fields(Type type)
        {
            var levels = new List<FieldInfo[]>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && (t.Assembly != typeof(JsonUtility).Assembly || IsEngineValue(t)); t = t.BaseType)
                levels.Insert(0, t.GetFields(Declared));
            var list = new List<FieldInfo>();
            foreach (var level in levels)
                foreach (var f in level)
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Supported(f.FieldType, true))
                        list.Add(f);
            return list;
        }

        static bool IsEngineValue(Type t) => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color);

        /// <summary>
        /// Types deriving from the engine's Object are not composite here, so fields that reference
        /// them are skipped. Unity writes such a field as an object holding its instanceID.
        /// </summary>
        static bool IsComposite(Type t) => IsEngineValue(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);

        static bool Supported(Type t, bool allowList)
        {
            if (t.IsPrimitive) return t != typeof(char) && t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum) return true;
            Type elem = ElementType(t);
            if (elem != null) return allowList && Supported(elem, false);
            return IsComposite(t);
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (ElementType(t) is Type elem)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (var e in (IEnumerable)v)
                        WriteValue(w, elem, e, depth);
                w.WriteEndArray();
            }
            else if (depth > 10) { w.WriteStartObject(); w.WriteEndObject(); }
            else WriteObject(w, v ?? Create(t), depth);
        }

        static void Fill(JsonElement e, object obj)
        {
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v))
                    f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
        }

        /// <summary>The value of <paramref name="v"/> as <paramref name="t"/>; a JSON value of another kind keeps <paramref name="old"/>.</summary>
        static object Read(JsonElement v, Type t, object old)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String when t == typeof(string):
                    return v.GetString();
                case JsonValueKind.True when t == typeof(bool):
                case JsonValueKind.False when t == typeof(bool):
                    return v.GetBoolean();
                case JsonValueKind.Number when t.IsEnum:
                    return Enum.ToObject(t, v.GetInt64());
                case JsonValueKind.Number when t.IsPrimitive && t != typeof(bool):
                    if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(v.GetDouble(), t);
                    return Convert.ChangeType(v.TryGetInt64(out long l) ? l : (long)v.GetDouble(), t);
                case JsonValueKind.Array when ElementType(t) is Type elem:
                    var items = new List<object>();
                    foreach (var item in v.EnumerateArray()) items.Add(Read(item, elem, IsComposite(elem) ? null : Default(elem)));
                    if (t.IsArray)
                    {
                        var array = Array.CreateInstance(elem, items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        return array;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var item in items) list.Add(item);
                    return list;
                case JsonValueKind.Object when IsComposite(t):
                    object target = old ?? Create(t);
                    Fill(v, target);
                    return target;
            }
            return old;
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : null;
    }
}
