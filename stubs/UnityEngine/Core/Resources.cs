// Stand-in for UnityEngine.Resources (headless): files under EngineHost.ResourcesRoot: prefabs from their view files; blank prefabs and art where nothing is written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Dictionary<string, Type[]> typesByName;
        static int assemblies;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        internal static Object Load(string path, Type type)
        {
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string view = prefab ? Find(path, ".json") : null;
            if (view != null)
            {
                // one prefab a view file, whatever type it is asked as
                if (!cache.TryGetValue(view, out var root) || root.destroyed) cache[view] = root = Views.Build(view)[0];
                return type == typeof(GameObject) ? root : ((GameObject)root).GetComponent(type, false);
            }
            string key = type.FullName + ":" + path;
            if (!cache.TryGetValue(key, out var asset) || !ReferenceEquals(asset, null) && asset.destroyed) cache[key] = asset = Make(path, type);
            return asset;
        }

        /// <summary>A blank prefab (no view file), a ScriptableObject from its .json, a TextAsset from any file,
        /// or a blank placeholder for missing art.</summary>
        static Object Make(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Prefab(name, type);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = Find(path, ".json");
                if (json == null || type.IsAbstract) return null;
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
                so.name = name;
                return so;
            }
            string file = Find(path, null);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract) return null;
            var blank = (Object)Engine.New(type);
            blank.name = name;
            return blank;
        }

        static string Find(string path, string extension)
        {
            string dir = Path.Combine(EngineHost.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.EnumerateFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                && !f.EndsWith(".meta") && (extension == null || f.EndsWith(extension, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>A blank prefab: an object named after the path's last part, carrying the class of that name when it derives from
        /// the type asked for (any component for a GameObject), else that type when concrete; else null.</summary>
        static Object Prefab(string name, Type type)
        {
            var named = Named(name, type == typeof(GameObject) ? typeof(Component) : type);
            var cls = named ?? (type != typeof(GameObject) && Placeholders.Concrete(type) ? type : null);
            if (cls == null && type != typeof(GameObject)) return null;
            var g = new GameObject(name, false, true, 0);
            var c = cls != null ? g.AddComponent(cls) : null;
            return type == typeof(GameObject) ? g : c;
        }

        internal static Type Named(string name, Type baseType)
        {
            if (assemblies == 0) LoadScripts();
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies != loaded.Length)
                (assemblies, typesByName) = (loaded.Length, loaded.SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                }).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.ToArray()));
            return typesByName.TryGetValue(name, out var types) ? types.FirstOrDefault(t => baseType.IsAssignableFrom(t) && Placeholders.Concrete(t)) : null;
        }

        /// <summary>The game's script assemblies that the program references, as the player loads them before its first scene.</summary>
        static void LoadScripts(Assembly a = null)
        {
            foreach (var name in (a ?? Assembly.GetEntryAssembly())?.GetReferencedAssemblies() ?? new AssemblyName[0])
                if (!name.Name.StartsWith("System") && !name.Name.StartsWith("Microsoft") && !AppDomain.CurrentDomain.GetAssemblies().Any(x => x.GetName().Name == name.Name))
                    LoadScripts(Assembly.Load(name));
        }

        /// <summary>Forgets every loaded asset; the old ones count as destroyed.</summary>
        internal static void Clear()
        {
            foreach (var asset in cache.Values)
                if (asset is GameObject || asset is Component) Engine.DestroyNow((asset as Component)?.gameObject ?? asset);
                else if (!ReferenceEquals(asset, null)) asset.destroyed = true;
            cache.Clear();
        }
    }
}
