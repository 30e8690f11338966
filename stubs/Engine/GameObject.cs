// Stand-in for the Unity engine: GameObject (components, activation, tag, layer, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;      // false for assets (prefab placeholders)
        [NonSerialized] internal bool m_DontDestroy;
        [NonSerialized] string m_Tag = "Untagged";
        [NonSerialized] int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true, false) { }

        public GameObject(string name, params Type[] components) : this(name, true, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool inScene, bool rectTransform)
        {
            this.name = name;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                m_InScene = true;
                EngineHost.s_Objects.Add(this);
            }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is stored here. Unity throws when the tag is not defined in the project's tag
        /// list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        // ---- activation ----

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_InScene && ActiveChain; } }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            ActiveChanged(was);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (var child in m_Transform.m_Children.ToArray()) child.m_GameObject.SetActiveRecursively(state);
        }

        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (!was && now) ActivateTree();
            else if (was && !now) DeactivateTree();
        }

        // Awake (first time) and OnEnable for the scripts of this object and its active children.
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) mb.Activate();
            }
            foreach (var child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) child.m_GameObject.ActivateTree();
        }

        internal void DeactivateTree()
        {
            foreach (var c in m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null) mb.Deactivate();
            }
            foreach (var child in m_Transform.m_Children.ToArray()) child.m_GameObject.DeactivateTree();
        }

        // A cloned (or loaded) hierarchy joins the scene: its scripts are registered and, when active, woken.
        internal void EnterScene()
        {
            Register(this);
            if (activeInHierarchy) ActivateTree();
        }

        static void Register(GameObject go)
        {
            go.m_InScene = true;
            EngineHost.s_Objects.Add(go);
            foreach (var c in go.m_Components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null) EngineHost.s_Behaviours.Add(mb);
            }
            foreach (var child in go.m_Transform.m_Children) Register(child.m_GameObject);
        }

        internal void LeaveScene()
        {
            m_InScene = false;
            EngineHost.s_Objects.Remove(this);
            foreach (var c in m_Components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null) EngineHost.s_Behaviours.Remove(mb);
            }
            foreach (var child in m_Transform.m_Children) child.m_GameObject.LeaveScene();
        }

        // First pass of Instantiate: the objects and blank components; fields are copied afterwards.
        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.m_Transform is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                var c = (Component)NewInstance(src.m_Components[i].GetType());
                c.m_GameObject = go;
                go.m_Components.Add(c);
                map[src.m_Components[i]] = c;
            }
            if (parent != null) go.m_Transform.Attach(parent);
            foreach (var child in src.m_Transform.m_Children) CloneTree(child.m_GameObject, go.m_Transform, map);
            return go;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform)) ReplaceTransform();
                return m_Transform;
            }
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of type " + componentType.Name + " because it is abstract.");
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (required != null && GetComponent(required) == null) AddComponent(required);
            var c = (Component)NewInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && m_InScene)
            {
                EngineHost.s_Behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        // A UI object has a RectTransform in place of its Transform; parent, children and place are kept.
        void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children = old.m_Children;
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            m_Components[0] = rt;
            m_Transform = rt;
            rt.localPosition = old.m_LocalPosition;
            old.m_Destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        /// <summary>
        /// Unity returns a component here only if it sits on an active object when includeInactive
        /// is false. This stub always searches the object itself, even when it is inactive, and
        /// only checks each child's own active flag.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        // The object itself is always searched; its inactive children only with includeInactive.
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            foreach (var c in go.m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly) return true;
                }
            }
            foreach (var child in go.m_Transform.m_Children)
                if ((includeInactive || child.m_GameObject.m_ActiveSelf) && Collect(child.m_GameObject, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveChain) continue;
                foreach (var c in t.m_GameObject.m_Components)
                    if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveChain) continue;
                foreach (var c in t.m_GameObject.m_Components)
                    if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        // ---- Find ----

        // By name, or by a path "a/b" matched from the end ("/a/b": a is a root); active objects only.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var go in EngineHost.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 1; i >= 0 && match; i--)
                {
                    if (t == null || t.m_GameObject.name != parts[i]) match = false;
                    else t = t.m_Parent;
                }
                if (match && (!rooted || t == null)) return go;
            }
            return null;
        }
    }
}
