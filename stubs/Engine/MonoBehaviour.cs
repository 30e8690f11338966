// Stand-in for the Unity engine: MonoBehaviour (messages by name, Invoke, coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_Live;      // OnEnable sent and no OnDisable since

        internal override void OnEnabledChanged()
        {
            if (!m_Awoken || m_Destroyed) return;
            if (enabled && !m_Live && gameObject.activeInHierarchy)
            {
                m_Live = true;
                EngineHost.Send(this, "OnEnable");
            }
            else if (!enabled && m_Live)
            {
                m_Live = false;
                EngineHost.Send(this, "OnDisable");
            }
        }

        // The object became active in the hierarchy (or the script was added to an active object).
        internal void Activate()
        {
            if (m_Destroyed || !gameObject.activeInHierarchy) return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                EngineHost.Send(this, "Awake");
            }
            if (enabled && !m_Live && !m_Destroyed && gameObject.activeInHierarchy)
            {
                m_Live = true;
                EngineHost.Send(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (m_Live)
            {
                m_Live = false;
                EngineHost.Send(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        public static void print(object message) { Debug.Log(message); }

        // ---- Invoke ----

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
        public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = value != null ? EngineHost.FindMethod(GetType(), methodName, value.GetType()) : null;
            if (m == null) m = EngineHost.FindMethod(GetType(), methodName, null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = this, m_Routine = routine, m_Method = methodName };
            c.m_Stack.Push(routine);
            EngineHost.s_Coroutines.Add(c);
            EngineHost.RunCoroutine(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) EngineHost.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineHost.s_Coroutines.ToArray())
                if (c.m_Owner == this && c.m_Routine == routine) EngineHost.StopCoroutine(c);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineHost.s_Coroutines.ToArray())
                if (c.m_Owner == this && c.m_Method == methodName) EngineHost.StopCoroutine(c);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, this)) EngineHost.StopCoroutine(c);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Kind;            // EngineHost.Wait*
        internal double m_Until;
        internal int m_Frame;
        internal int m_Stamp;
        internal Coroutine m_WaitFor;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Runs as a nested routine: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
    }
}
