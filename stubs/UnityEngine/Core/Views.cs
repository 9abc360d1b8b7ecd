// Stand-in for Unity's prefab and scene assets (headless): builds an object tree from a view file (.json), as DESIGN.md's "Views" gives it:
// {"name", "active", "components": {"ClassName": {fields}}, "children": [objects]}; "#name" refers to an object of the same file,
// another string to a Resources path; a UnityEvent lists its persistent calls "#object/ClassName.Method". The rest is blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Views
    {
        /// <summary>The roots of a view file: one object, or an array of them (a scene). Not live yet.</summary>
        internal static List<GameObject> Build(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            var view = new View();
            var root = doc.RootElement;
            var roots = (root.ValueKind == JsonValueKind.Array ? root.EnumerateArray().ToArray() : new[] { root })
                .Select(e => view.Make(e, Path.GetFileNameWithoutExtension(file), null)).ToList();
            foreach (var (c, fields) in view.components)
                foreach (var p in fields.EnumerateObject())
                {
                    // If the file names a field the class lacks, the build stops here with
                    // ArgumentException; Unity's loader passes over such serialized data without
                    // an error.
                    var f = Field(c.GetType(), p.Name) ?? throw new ArgumentException(file + ": " + c.GetType().Name + " has no field " + p.Name);
                    f.SetValue(c, view.Value(p.Value, f.FieldType, f.GetValue(c)));
                }
            foreach (var (c, _) in view.components) Placeholders.Fill(c);
            return roots;
        }

        /// <summary>A serialized field by its name, or by Unity's serialized name (m_Name).</summary>
        static FieldInfo Field(Type type, string name) => Placeholders.Serialized(type).FirstOrDefault(f => f.Name == name)
            ?? Placeholders.Serialized(type).FirstOrDefault(f => f.Name == "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1));

        sealed class View
        {
            internal readonly List<(Component, JsonElement)> components = new List<(Component, JsonElement)>();
            readonly List<GameObject> objects = new List<GameObject>();

            internal GameObject Make(JsonElement e, string defaultName, GameObject parent)
            {
                // what the file writes is not blank: its objects carry only the components it lists
                var g = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : defaultName, false, false, 0);
                objects.Add(g);
                if (parent != null) g.transform.SetParent(parent.transform, false);
                if (e.TryGetProperty("active", out var a)) g.active = a.GetBoolean();
                if (e.TryGetProperty("components", out var cs))
                    foreach (var p in cs.EnumerateObject())
                    {
                        var type = Resources.Named(p.Name, typeof(Component)) ?? throw new ArgumentException("no component class " + p.Name);
                        components.Add((typeof(Transform).IsAssignableFrom(type) ? g.transform : Engine.NewComponent(type, g), p.Value));
                    }
                if (e.TryGetProperty("children", out var children))
                    foreach (var child in children.EnumerateArray()) Make(child, "GameObject", g);
                return g;
            }

            GameObject Named(string name) => objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object #" + name + " in the view");

            Object Reference(string s, Type t)
            {
                if (!s.StartsWith("#")) return Resources.Load(s, t);
                var g = Named(s.Substring(1));
                if (t == typeof(GameObject)) return g;
                return typeof(Transform).IsAssignableFrom(t) ? g.transform : g.GetComponent(t, false) ?? throw new ArgumentException(s + " has no " + t.Name);
            }

            /// <summary>"#object/ClassName.Method": that object's component of that class, and the method's name.</summary>
            Events.PersistentCall Call(string s)
            {
                int slash = s.IndexOf('/'), dot = s.LastIndexOf('.');
                var g = Named(s.Substring(1, slash - 1));
                string cls = s.Substring(slash + 1, dot - slash - 1);
                var target = g.components.FirstOrDefault(c => c.GetType().Name == cls) ?? throw new ArgumentException(s + ": no " + cls);
                return new Events.PersistentCall(target, s.Substring(dot + 1));
            }

            internal object Value(JsonElement v, Type t, object old)
            {
                if (v.ValueKind == JsonValueKind.Null) return null;
                if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t);
                if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
                {
                    var evt = (Events.UnityEventBase)(old ?? Engine.New(t));
                    foreach (var s in v.EnumerateArray()) evt.Persistent.Add(Call(s.GetString()));
                    return evt;
                }
                if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
                if (t == typeof(string)) return v.GetString();
                if (t == typeof(bool)) return v.GetBoolean();
                if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
                var elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                var composite = elem == null ? Placeholders.Serialized(t) : null;
                if (elem == null && v.ValueKind == JsonValueKind.Array)
                {
                    // a vector or colour as [x, y, z(, w)]
                    var values = v.EnumerateArray().ToArray();
                    object s = Engine.New(t);
                    for (int i = 0; i < values.Length; i++) composite[i].SetValue(s, Value(values[i], composite[i].FieldType, null));
                    return s;
                }
                if (elem != null)
                {
                    var items = v.EnumerateArray().Select(x => Value(x, elem, null)).ToArray();
                    if (t.IsArray)
                    {
                        var array = Array.CreateInstance(elem, items.Length);
                        for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                        return array;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var item in items) list.Add(item);
                    return list;
                }
                object target = old ?? Engine.New(t);
                foreach (var p in v.EnumerateObject())
                {
                    var f = Field(t, p.Name) ?? throw new ArgumentException(t.Name + " has no field " + p.Name);
                    f.SetValue(target, Value(p.Value, f.FieldType, f.GetValue(target)));
                }
                return target;
            }
        }
    }
}
