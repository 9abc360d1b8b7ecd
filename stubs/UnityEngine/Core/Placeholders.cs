// Stand-in for Unity's serializer and the missing scenes/prefabs (headless): blank placeholders, and Instantiate's copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 3;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>(), copied = new Dictionary<Type, FieldInfo[]>();

        internal static bool Concrete(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static bool Core(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);

        /// <summary>A class Unity's serializer stores by value: [Serializable] (or a UnityEvent), not System's, not an Object or delegate.</summary>
        static bool DataClass(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Namespace == null || !t.Namespace.StartsWith("System"))
            && (t.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(t));

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// <summary>Public or [SerializeField] instance fields, inherited ones too; not static, const, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] Serialized(Type type)
        {
            if (serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !Core(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (IsSerialized(f)) list.Add(f);
            return serialized[type] = list.ToArray();
        }

        /// <summary>What Instantiate copies: serialized fields of the game's types, every field not [NonSerialized] of the engine stand-ins'.</summary>
        static FieldInfo[] Copied(Type type)
        {
            if (copied.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !Core(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (EngineType(t) ? !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f)) list.Add(f);
            return copied[type] = list.ToArray();
        }

        /// <summary>Blank placeholders for a new component's null serialized fields, unless its object is nested too deep.</summary>
        internal static void Fill(Component c)
        {
            // Unity leaves unassigned Object references null, but here they get placeholder child
            // objects, down to three levels of nesting.
            if (c.go.depth < MaxDepth && !(c is Transform)) FillFields(c, c.go, 0);
        }

        /// <summary>Null strings, arrays, lists and data classes get empty values; null Object references get a child object
        /// (with a new component of the field's type) of g, when g is given.</summary>
        internal static void FillFields(object obj, GameObject g, int nest)
        {
            foreach (var f in Serialized(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsList(t)) v = Activator.CreateInstance(t);
                else if (DataClass(t) && nest < MaxDepth) FillFields(v = Engine.New(t), g, nest + 1);
                else if (g == null) continue;
                else if (t == typeof(GameObject)) v = Child(g, f.Name);
                else if (typeof(Transform).IsAssignableFrom(t)) v = Child(g, f.Name).transform;
                else if (Concrete(t)) v = Child(g, f.Name).AddComponent(t);
                if (v != null) f.SetValue(obj, v);
            }
        }

        static GameObject Child(GameObject g, string name)
        {
            var c = new GameObject(name, false, true, g.depth + 1);
            c.transform.SetParent(g.transform, false);
            if (g.live) Engine.MakeLive(c);
            return c;
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var root = CopyTree(source, map, pairs, source.depth);
            foreach (var c in pairs)
            {
                CopyFields(c, map[c], map, 0);
                if (c is Behaviour b) ((Behaviour)map[c]).on = b.on;
            }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            else root.transform.localPosition = source.transform.position;
            if (parent == null || parent.go.live)
            {
                Engine.MakeLive(root);
                if (root.activeInHierarchy) Engine.Activate(root);
            }
            return (T)map[original];
        }

        /// <summary>The copy is a new root: its nesting depth counts from it, as a prefab's from its own root.</summary>
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> pairs, int top)
        {
            var g = new GameObject(source.name, false, source.placeholder, Math.Max(0, source.depth - top)) { active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.CopyFrom(source.transform);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                map[c] = Engine.NewComponent(c.GetType(), g);
                pairs.Add(c);
            }
            foreach (var t in source.transform.children) CopyTree(t.go, map, pairs, top).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int nest)
        {
            foreach (var f in Copied(from.GetType()))
            {
                var v = Copy(f.GetValue(from), map, nest);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        /// <summary>A field value for the copy: Objects inside the tree become their copies, collections and data classes are copied,
        /// delegates and UnityEvent listeners are not (runtime state).</summary>
        static object Copy(object v, Dictionary<Object, Object> map, int nest)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case ValueType _: return v;
                case Delegate _: return Skip;
                case Events.UnityEventBase e:
                    // persistent calls are copied, their targets inside the tree pointed at the copies; runtime listeners are not
                    var evt = (Events.UnityEventBase)Engine.New(v.GetType());
                    foreach (var call in e.Persistent) evt.Persistent.Add(new Events.PersistentCall((Object)Copy(call.target, map, nest), call.method));
                    return evt;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        var e = Copy(a.GetValue(i), map, nest);
                        array.SetValue(e == Skip ? null : e, i);
                    }
                    return array;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l)
                    {
                        var c = Copy(e, map, nest);
                        if (c != Skip) list.Add(c);
                    }
                    return list;
            }
            if (nest >= 8 || !DataClass(v.GetType())) return Skip;
            var copy = Engine.New(v.GetType());
            CopyFields(v, copy, map, nest + 1);
            return copy;
        }
    }
}
