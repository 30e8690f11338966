// Stand-in for the Unity engine: Resources (text files from the Resources folders; blank placeholders for art and prefabs,
// a prefab's with blank content for its scripts' links), TextAsset and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only these three extensions count as text here, for both Load and LoadAll. Unity also
        /// imports .csv, .xml, .html, .htm, .yaml and .fnt files as TextAssets, so such a file
        /// under Resources loads in Unity but gives null, and is left out of LoadAll, in this stub.
        /// </summary>
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static List<Type> s_Scripts;
        static List<string> s_Roots;

        // Every folder named Resources below Application.dataPath.
        static List<string> Roots
        {
            get
            {
                if (s_Roots == null)
                {
                    s_Roots = new List<string>();
                    if (Directory.Exists(Application.dataPath))
                        s_Roots.AddRange(Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories));
                }
                return s_Roots;
            }
        }

        internal static void Reset()
        {
            s_Cache.Clear();
            s_Roots = null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        // The same path and type give the same object; a prefab is one object, whatever component is asked of it.
        public static Object Load(string path, Type systemTypeInstance)
        {
            bool prefab = systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
            string key = (prefab ? "prefab" : systemTypeInstance.FullName) + ":" + path;
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = Create(path, systemTypeInstance);
                if (asset != null) s_Cache[key] = asset;
            }
            if (!prefab || systemTypeInstance == typeof(GameObject)) return asset;
            return ((GameObject)asset).GetComponent(systemTypeInstance);
        }

        static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Only a type that TextAsset fits, plain Object included, takes this branch, so
            // Load(path) with no type gives null for any path with no text file. Unity instead
            // returns whatever asset is at that path, such as a prefab or a texture.
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindTextFile(path);
                return file != null ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A prefab: a blank object, not in the scene, with the script of that name (else the component
                // asked for, or the one script that derives from it), and blank content for its scripts' links.
                var go = new GameObject(name, false, false);
                Type script = FindScript(t => t.Name == name) ?? (type.IsAbstract ? FindScript(type.IsAssignableFrom) : null);
                if (script != null) go.AddComponent(script);
                else if (type != typeof(GameObject) && !type.IsAbstract) go.AddComponent(type);
                foreach (var mb in go.GetComponents<MonoBehaviour>()) Link(mb);
                return go;
            }
            // Art: a blank placeholder.
            if (type.IsAbstract) return null;
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            return art;
        }

        static string FindTextFile(string path)
        {
            foreach (var root in Roots)
                foreach (var ext in s_TextExtensions)
                {
                    string file = Path.Combine(root, path + ext);
                    if (File.Exists(file)) return file;
                }
            return null;
        }

        // The first of the game's concrete scripts that fits.
        static Type FindScript(Func<Type, bool> fits)
        {
            if (s_Scripts == null)
            {
                s_Scripts = new List<Type>();
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic || assembly == typeof(Object).Assembly) continue;
                    string an = assembly.GetName().Name;
                    if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters) s_Scripts.Add(t);
                }
            }
            return s_Scripts.Find(t => fits(t));
        }

        // What the engine fills from a prefab: each empty link of the script (public or [SerializeField])
        // to an object or a component gets a blank child named after it, three for an array; a list is empty.
        static void Link(MonoBehaviour script)
        {
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(fields))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsNotSerialized && field.GetValue(script) == null)
                        field.SetValue(script, Content(script.transform, field.Name, field.FieldType));
        }

        static object Content(Transform parent, string name, Type type)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), 3);
                for (int i = 0; i < array.Length; i++) array.SetValue(Content(parent, name + i, type.GetElementType()), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type);
            if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)) return null;
            var child = new GameObject(name, false, true);
            child.m_Transform.Attach(parent);
            if (type == typeof(GameObject)) return child;
            return child.GetComponent(type) ?? child.AddComponent(type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        // Only text files can be listed; anything else gives an empty array.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var result = new List<Object>();
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return result.ToArray();
            var seen = new HashSet<string>();
            string single = FindTextFile(path);
            if (single != null && seen.Add(path)) result.Add(Load(path, typeof(TextAsset)));
            foreach (var root in Roots)
            {
                string dir = Path.Combine(root, path);
                if (!Directory.Exists(dir)) continue;
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    if (Array.IndexOf(s_TextExtensions, Path.GetExtension(file)) < 0) continue;
                    string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(file).Length);
                    if (seen.Add(rel)) result.Add(Load(rel, typeof(TextAsset)));
                }
            }
            return result.ToArray();
        }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];

        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.Send(so, "Awake");
            EngineHost.Send(so, "OnEnable");
            return so;
        }
    }
}
