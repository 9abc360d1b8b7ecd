// Stand-in for UnityEngine.Object, ScriptableObject and TextAsset (headless): fake null once destroyed, Destroy, Instantiate, finding.
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Like Unity, a destroyed object equals null and tests false. Unlike Unity, name still reads
    /// after destruction instead of throwing, and DontDestroyOnLoad marks the GameObject of any
    /// object, nested or not, where Unity acts only on root objects.
    /// </summary>
    public class Object
    {
        internal bool destroyed, dying;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) Engine.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.kept = true;
        }

        /// <summary>The first component of type T on a live active object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in Engine.objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Placeholders.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Placeholders.Clone(original, parent);
    }

    public class ScriptableObject : Object
    {
        /// <summary>A new instance whose serialized strings, arrays, lists and [Serializable] fields are not null (Unity's serializer).</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Engine.New(type);
            Placeholders.FillFields(so, null, 0);
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data) => this.data = data;

        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }
}
