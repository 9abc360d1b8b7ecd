// Stand-in for UnityEngine.GameObject (headless): components, active state, finding, messages; placeholders answer GetComponent with a blank component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, placeholder, kept, active = true;
        internal int depth;
        readonly Transform own;

        /// <summary>A live scene object (not a placeholder).</summary>
        public GameObject(string name) : this(name, true, false, 0) { }

        internal GameObject(string name, bool live, bool placeholder, int depth)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.depth = depth;
            // Each object gets a RectTransform here, so casting transform to RectTransform
            // succeeds on any object; in Unity only UI objects carry a RectTransform, and others
            // have a plain Transform.
            own = new RectTransform { go = this };
            components.Add(own);
            if (live) Engine.MakeLive(this);
        }

        public Transform transform => own;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (own.parentT == null || own.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!live || was == activeInHierarchy) return;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T), true);

        internal Component GetComponent(Type type, bool answer)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            // On a placeholder that is not destroyed, asking for an absent concrete component type
            // adds one and returns it, unlike Unity's GetComponent, which returns null when the
            // component is absent.
            return answer && placeholder && !destroyed && Placeholders.Concrete(type) ? AddComponent(type) : null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list)
        {
            if (!g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var t in g.own.children) Collect(t.go, list);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component: its blank placeholders are made, then Awake/OnEnable run if the object is live and active.</summary>
        public Component AddComponent(Type componentType)
        {
            var c = Engine.NewComponent(componentType, this);
            Placeholders.Fill(c);
            if (live && activeInHierarchy && c is MonoBehaviour b && !b.destroyed)
            {
                Engine.Awake(b);
                Engine.Enable(b);
            }
            return c;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, new[] { value }, options, false);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, new object[0], options, true);

        /// <summary>An active live object of that name; "a/b" also matches the parents' names.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                var t = g.own;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.go.name == parts[i]; i--) t = t.parentT;
                if (i < 0 || (i == 0 && parts[0] == "" && t == null)) return g;
            }
            return null;
        }
    }
}
