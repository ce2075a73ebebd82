// Stand-in for Unity's UnityEngine: GameObject (active state, components, lookups in the hierarchy, SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        /// <summary>True once the engine has run the life cycle for it (it was active in a live hierarchy).</summary>
        internal bool m_woken;
        string m_tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        /// <summary>A new root of the current scene; woken at the end of the scene build, or at the next frame.</summary>
        public GameObject(string name) : this(name, false)
        {
            m_transform.AttachTo(null);
            if (!Engine.s_building) Engine.s_wakePending = true;
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        /// <summary>Not yet in any hierarchy (clones, the prefab root).</summary>
        internal GameObject(string name, bool rect)
        {
            m_name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        public string tag { get => m_tag; set => m_tag = value; }
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (var t = m_transform; t is not null; t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }

        /// <summary>Wakes what is not woken yet and calls OnEnable / OnDisable on the change, as Unity.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (Engine.s_building || m_destroyed) return;
            if (value && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) EnsureRectTransform();
                return m_transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Graphic || c is Selectable || c is ScrollRect) EnsureRectTransform();
            Attach(c);
            if (m_woken && !Engine.s_building && activeInHierarchy && c is Behaviour b)
            {
                if (b is MonoBehaviour mb) Engine.Awaken(mb);
                b.Refresh();
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_components.Add(c);
            c.OnAttached();
        }

        /// <summary>Unity gives UI objects a RectTransform in place of the Transform.</summary>
        void EnsureRectTransform()
        {
            if (m_transform is RectTransform) return;
            var old = m_transform;
            var r = new RectTransform { m_go = this, m_localPosition = old.m_localPosition, m_localRotation = old.m_localRotation, m_localScale = old.m_localScale, m_parent = old.m_parent };
            r.m_children.AddRange(old.m_children);
            foreach (var child in r.m_children) child.m_parent = r;
            if (old.m_parent is not null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            m_components[0] = m_transform = r;
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Self first, then the children depth first; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            foreach (var c in go.m_components) if (c is T t) list.Add(t);
            foreach (var child in go.m_transform.m_children)
                if (includeInactive || child.m_go.m_activeSelf) Collect(child.m_go, list, includeInactive);
        }

        /// <summary>Self first, then the parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t is not null; t = t.m_parent)
            {
                var c = t.m_go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Calls the method of that name, of any access, on every MonoBehaviour of the object; an error when none has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
            {
                if (c is not MonoBehaviour mb || mb.m_destroyed) continue;
                var m = Engine.FindMethod(mb.GetType(), methodName, value?.GetType());
                if (m == null) continue;
                received = true;
                Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
