// Stand-in for the Unity engine: the host that drives it (frame loop, input, screen, reset) and the engine's shared state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- shared state (other stand-in files may use these) ----

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();        // live scene objects, roots in order
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>(); // scripts of scene objects
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 unless the host changes these fields, whereas
        /// Unity reports the real window or display size.
        /// </summary>
        internal static int s_ScreenWidth = 1920;
        internal static int s_ScreenHeight = 1080;
        static bool s_InFrame;
        static string s_PendingScene;
        static int s_Stamp;
        static string s_PersistentDataPath;

        // Raised once each fixed step after the FixedUpdate messages (where a physics stand-in simulates).
        internal static event Action FixedStep;

        // ---- host API ----

        public static event Action FrameUpdate;
        public static event Action Resetting;

        // What the host builds as a scene's named objects when a scene of that name loads.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    // Unity derives persistentDataPath from the platform and the product, whereas
                    // this stub reads the GAME_DATA_PATH environment variable, else a folder under
                    // the temp directory, and the host may also set it.
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "stickman-data");
                }
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// English is reported whatever the machine's language until the host sets another, while
        /// Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            s_InFrame = true;
            try
            {
                // Time moves on by the deltaTime passed in, not by measured wall-clock time as in
                // Unity.
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();
                StartScripts();
                FixedSteps();
                NewPhase();
                foreach (var mb in s_Behaviours.ToArray())
                    if (mb.m_Live && mb.m_Started) Send(mb, "Update");
                ResumeCoroutines(WaitFrame);
                RunInvokes();
                Raise(FrameUpdate);
                NewPhase();
                foreach (var mb in s_Behaviours.ToArray())
                    if (mb.m_Live && mb.m_Started) Send(mb, "LateUpdate");
                ResumeCoroutines(WaitEndOfFrame);
                DestroyDue();
            }
            finally
            {
                s_InFrame = false;
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(scene);
            }
        }

        // Like an app restart: every object goes without messages, time starts again, plug-ins clear
        // their state, and PlayerPrefs are read back from their file (unsaved changes are lost).
        public static void Reset()
        {
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            foreach (var c in s_Coroutines) c.m_Done = true;
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingScene = null;
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
            Raise(Resetting);
            PlayerPrefs.Reload();
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", typeof(bool));
                if (m != null) Call(mb, m, new object[] { paused });
            }
        }

        // As the engine quits: OnApplicationQuit to every script, every object destroyed (OnDisable,
        // OnDestroy), then PlayerPrefs saved.
        public static void Quit()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationQuit");
            foreach (var go in s_Objects.ToArray())
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            PlayerPrefs.Save();
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        // The method of that name (any visibility, most derived first) taking no argument, or one of type arg.
        internal static MethodInfo FindMethod(Type type, string name, Type arg)
        {
            var key = (type, name, arg);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            s_Methods[key] = m;
            return m;
        }

        // Calls a message by name; an exception is logged and the loop goes on. A message written as a
        // coroutine (IEnumerator Start...) is started as one.
        internal static void Send(Object target, string message)
        {
            MethodInfo m = FindMethod(target.GetType(), message, null);
            if (m != null) Call(target, m, null);
        }

        // Sends a message with one argument (or none, if the script's method takes none) to the scripts
        // of an object, disabled ones included: for collision and trigger messages.
        internal static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = arg != null ? FindMethod(mb.GetType(), message, arg.GetType()) : null;
                if (m != null) Call(mb, m, new[] { arg });
                else Send(mb, message);
            }
        }

        static object Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                var routine = result as IEnumerator;
                var mb = target as MonoBehaviour;
                if (routine != null && mb != null) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- frame phases ----

        static void NewPhase() { s_Stamp++; }

        static void StartScripts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        static void FixedSteps()
        {
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    NewPhase();
                    foreach (var mb in s_Behaviours.ToArray())
                        if (mb.m_Live && mb.m_Started) Send(mb, "FixedUpdate");
                    Raise(FixedStep);
                    ResumeCoroutines(WaitFixed);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
        }

        // ---- coroutines ----

        internal const int WaitFrame = 0, WaitSeconds = 1, WaitEndOfFrame = 2, WaitFixed = 3, WaitCoroutine = 4;

        // Runs a coroutine until its next yield (a nested IEnumerator runs inside it, as do custom yield instructions).
        internal static void RunCoroutine(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    StopCoroutine(c);
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    StopCoroutine(c);
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                var other = y as Coroutine;
                if (other != null && other.m_Done) continue;
                c.m_Frame = Time.frameCount;
                c.m_Stamp = s_Stamp;
                c.m_WaitFor = other;
                var seconds = y as WaitForSeconds;
                if (other != null) c.m_Kind = WaitCoroutine;
                else if (seconds != null)
                {
                    c.m_Kind = WaitSeconds;
                    c.m_Until = Time.s_Time + seconds.m_Seconds;
                }
                else if (y is WaitForEndOfFrame) c.m_Kind = WaitEndOfFrame;
                else if (y is WaitForFixedUpdate) c.m_Kind = WaitFixed;
                else c.m_Kind = WaitFrame;
                return;
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        // WaitFrame also resumes the WaitSeconds and WaitCoroutine routines that are due.
        static void ResumeCoroutines(int phase)
        {
            NewPhase();
            int stamp = s_Stamp;
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner == null)
                {
                    StopCoroutine(c);
                    continue;
                }
                bool ready;
                switch (c.m_Kind)
                {
                    case WaitFrame: ready = phase == WaitFrame && c.m_Frame < Time.frameCount; break;
                    case WaitSeconds: ready = phase == WaitFrame && c.m_Frame < Time.frameCount && Time.s_Time >= c.m_Until; break;
                    case WaitCoroutine: ready = phase == WaitFrame && c.m_WaitFor.m_Done; break;
                    default: ready = phase == c.m_Kind && c.m_Stamp < stamp; break;
                }
                if (ready) RunCoroutine(c);
            }
        }

        // ---- Invoke ----

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeatRate;
            public int frame;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_Time + Math.Max(time, 0f), repeatRate = repeatRate, frame = Time.frameCount });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var i in s_Invokes)
                if (ReferenceEquals(i.owner, owner) && (method == null || i.method == method)) return true;
            return false;
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.owner == null)
                {
                    s_Invokes.Remove(i);
                    continue;
                }
                if (i.frame >= Time.frameCount || Time.s_Time < i.due) continue;
                if (i.repeatRate > 0f) i.due += i.repeatRate;
                else s_Invokes.Remove(i);
                i.frame = Time.frameCount;
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }

        // ---- Destroy ----

        internal static void DestroyLater(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(t, 0f)));
        }

        static void DestroyDue()
        {
            while (true)
            {
                var due = s_Destroys.FindAll(d => d.Value <= Time.s_Time);
                if (due.Count == 0) return;
                s_Destroys.RemoveAll(d => d.Value <= Time.s_Time);
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        // OnDisable and OnDestroy, then the object (with its children) is gone and equals null.
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) go.DeactivateTree();
                DestroyTree(go);
                go.m_Transform.Detach();
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                var mb = component as MonoBehaviour;
                if (mb != null)
                {
                    mb.Deactivate();
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                    s_Behaviours.Remove(mb);
                }
                component.m_GameObject.m_Components.Remove(component);
                component.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
            }
            foreach (var child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
            foreach (var c in go.m_Components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                    s_Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            // Called outside a frame, the scene is replaced at once inside this call, whereas
            // Unity never finishes LoadScene within the call itself.
            if (s_InFrame) s_PendingScene = name;
            else LoadSceneNow(name);
        }

        static void LoadSceneNow(string name)
        {
            foreach (var go in s_Objects.ToArray())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            Application.loadedLevelName = name;
            Action build;
            // A name with no entry in Scenes still clears the scene and sets loadedLevelName,
            // leaving only the kept objects, whereas Unity logs an error for a scene it cannot
            // load and keeps the current one.
            if (Scenes.TryGetValue(name, out build)) build();
        }

        // ---- lookups ----

        // Scene objects of a type (GameObject or a component type), active ones unless includeInactive.
        internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (var go in s_Objects)
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                // With type Object itself this finds GameObjects only and skips their components,
                // unlike Unity's FindObjectsOfType, which for Object returns components and other
                // loaded objects too.
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    found.Add(go);
                }
                else
                {
                    foreach (var c in go.m_Components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
                }
                if (firstOnly && found.Count > 0) break;
            }
            return found;
        }
    }
}
