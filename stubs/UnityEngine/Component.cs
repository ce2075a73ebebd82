// Stand-in for Unity's UnityEngine: Component, Behaviour and MonoBehaviour (coroutines, Invoke), and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.m_transform;
        /// <summary>
        /// This stub stores any tag, even one that is not defined, unlike Unity, which throws when
        /// a tag is not in its tag list.
        /// </summary>
        public string tag { get => m_go.tag; set => m_go.tag = value; }

        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => m_go.SendMessage(methodName, value);

        /// <summary>Hooks for the built-in components (physics registration).</summary>
        internal virtual void OnAttached() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        /// <summary>OnEnable was delivered and OnDisable not yet.</summary>
        [NonSerialized] internal bool m_live;

        /// <summary>Switching it on an active object calls OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; Refresh(); }
        }

        public bool isActiveAndEnabled => m_enabled && m_go.activeInHierarchy;

        internal virtual bool Awoken => true;

        internal void Refresh()
        {
            bool live = !m_destroyed && m_enabled && Awoken && m_go.m_woken && m_go.activeInHierarchy;
            if (live == m_live) return;
            m_live = live;
            OnLiveChanged(live);
        }

        internal virtual void OnLiveChanged(bool live) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started;
        [NonSerialized] internal Engine.Callbacks m_cb;
        [NonSerialized] internal Action m_update, m_fixedUpdate, m_lateUpdate;
        [NonSerialized] internal List<Coroutine> m_routines;

        internal override bool Awoken => m_awoken;

        internal override void OnLiveChanged(bool live)
        {
            if (!live) { Engine.Call(this, m_cb.OnDisable); return; }
            Engine.Call(this, m_cb.OnEnable);
            if (!m_started) Engine.s_pendingStart.Add(this);
        }

        /// <summary>Runs the first step at once; an error and nothing when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName, value?.GetType());
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!m_go.activeInHierarchy) return Engine.StartCoroutine(this, null, methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }

        /// <summary>Stops only the coroutines started by that name.</summary>
        public void StopCoroutine(string methodName) => StopWhere(c => c.m_name == methodName);
        public void StopCoroutine(IEnumerator routine) => StopWhere(c => c.m_root == routine);
        public void StopCoroutine(Coroutine routine) => StopWhere(c => c == routine);
        public void StopAllCoroutines() => StopWhere(c => true);

        void StopWhere(Predicate<Coroutine> match)
        {
            if (m_routines == null) return;
            foreach (var c in m_routines.ToArray()) if (match(c)) c.m_done = true;
            m_routines.RemoveAll(c => c.m_done);
        }

        /// <summary>Calls the method of that name after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.s_invokes.Add(new Engine.Invocation(this, methodName, Engine.s_time + time, Engine.s_frame));
        public void CancelInvoke() => Engine.s_invokes.RemoveAll(i => i.Owner == this);

    }

    public class YieldInstruction { }

    /// <summary>Waits that many seconds of scaled game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_frame;
        internal double m_until = double.MinValue;
        internal Coroutine m_waitFor;
    }
}
