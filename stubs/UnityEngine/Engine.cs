// Stand-in for Unity's UnityEngine: the engine loop the host drives (scenes, life cycle in Unity's order, frames,
// coroutines, Invoke, Destroy), plus Time and Debug. Engine is the stand-in's own API; the rest is Unity's shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Debug.Log / LogError and the service stand-ins' lines go here.</summary>
        public static TextWriter Out = Console.Out;

        static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static GameObject s_prefabRoot;
        internal static bool s_building, s_wakePending;
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static List<(Object obj, double due)> s_destroys = new List<(Object, double)>();
        internal static AsyncOperation s_loading;
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_deltaTime, s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        internal static int s_frame;
        internal static bool s_inFixedStep;

        internal sealed record Invocation(MonoBehaviour Owner, string Method, double Due, int Frame);

        /// <summary>An inactive root outside every scene: prefab templates live under it and never wake. Survives LoadScene.</summary>
        public static GameObject PrefabRoot => s_prefabRoot ??= new GameObject("PrefabRoot", false) { m_activeSelf = false };

        /// <summary>The root objects of the current scene.</summary>
        public static IEnumerable<GameObject> Roots => s_roots.ToArray();

        public static void RegisterScene(int index, Action build) => s_scenes[index] = build;

        /// <summary>Destroys the current scene's objects, builds the scene, then wakes its active objects in hierarchy order.</summary>
        public static void LoadScene(int index)
        {
            if (!s_scenes.TryGetValue(index, out var build)) throw new ArgumentException("Scene " + index + " is not registered");
            foreach (var root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear();
            s_building = true;
            try { build(); }
            finally { s_building = false; }
            s_wakePending = false;
            foreach (var root in s_roots.ToArray()) if (root.m_activeSelf) Activate(root);
        }

        /// <summary>One frame of dt seconds: fixed steps (FixedUpdate, physics, triggers), Start, Update, LateUpdate,
        /// coroutines, Invoke timers, scene loading, then the destroys that are due.</summary>
        public static void Step(float dt)
        {
            s_frame++;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += dt;
            if (s_wakePending)
            {
                s_wakePending = false;
                foreach (var root in s_roots.ToArray()) if (root.m_activeSelf) Activate(root);
            }
            RunStarts();
            // Every fixed step owed is run in this frame, however large dt is. Unity caps the time
            // one frame may add at Time.maximumDeltaTime, so a long frame here runs more
            // FixedUpdate calls than it would in Unity.
            while (s_fixedTime + s_fixedDeltaTime <= s_time + 1e-7)
            {
                s_fixedTime += s_fixedDeltaTime;
                s_inFixedStep = true;
                ForEachLive(b => b.m_fixedUpdate);
                Physics2D.Simulate(s_fixedDeltaTime);
                s_inFixedStep = false;
                RunStarts();
            }
            ForEachLive(b => b.m_update);
            ForEachLive(b => b.m_lateUpdate);
            // Coroutines resume after LateUpdate here, while Unity resumes those waiting on null
            // or WaitForSeconds after Update and before LateUpdate.
            RunCoroutines();
            RunInvokes();
            RunDestroys();
            var loading = s_loading;
            if (loading != null && loading.Advance()) LoadScene(loading.m_scene);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        /// <summary>OnApplicationQuit on every behaviour.</summary>
        public static void Quit()
        {
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_destroyed) Call(b, b.m_cb.OnApplicationQuit);
        }

        /// <summary>Forgets every object, scene, coroutine and timer; time back to 0, timeScale 1. Out is kept.</summary>
        public static void Reset()
        {
            s_scenes.Clear(); s_roots.Clear(); s_prefabRoot = null;
            s_behaviours.Clear(); s_pendingStart.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear();
            s_loading = null; s_building = s_wakePending = s_inFixedStep = false;
            s_time = s_unscaledTime = s_fixedTime = 0; s_deltaTime = 0; s_frame = 0;
            s_timeScale = 1f; s_fixedDeltaTime = 0.02f;
            Physics2D.Reset();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        // ---- life cycle ----

#pragma warning disable CS0649 // set by reflection, one field per message name
        internal sealed class Callbacks
        {
            public MethodInfo Awake, Start, OnEnable, OnDisable, OnDestroy, OnApplicationQuit, Update, FixedUpdate, LateUpdate;
        }
#pragma warning restore CS0649

        static readonly Dictionary<Type, Callbacks> s_callbacks = new Dictionary<Type, Callbacks>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();

        static Callbacks CallbacksOf(Type t)
        {
            if (s_callbacks.TryGetValue(t, out var cb)) return cb;
            cb = new Callbacks();
            foreach (var f in typeof(Callbacks).GetFields()) f.SetValue(cb, FindMethod(t, f.Name, null));
            return s_callbacks[t] = cb;
        }

        /// <summary>The method of that name on the class or its bases, any access: with one parameter taking argType, else none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (s_methods.TryGetValue(key, out var found)) return found;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (var m in t.GetMethods(all))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none ??= m;
                    else if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)) one ??= m;
                }
                found = one ?? none;
            }
            return s_methods[key] = found;
        }

        /// <summary>Calls a script method; an exception is logged (as Unity does) and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        static void LogException(Exception e)
        {
            var site = e.TargetSite;
            // Only one line is logged, with the exception's type, message and throwing method;
            // Unity's log also carries the stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + (site != null ? " (in " + site.DeclaringType?.Name + "." + site.Name + ")" : ""));
        }

        internal static void Awaken(MonoBehaviour b)
        {
            b.m_awoken = true;
            var cb = b.m_cb = CallbacksOf(b.GetType());
            if (cb.Update != null) b.m_update = (Action)cb.Update.CreateDelegate(typeof(Action), b);
            if (cb.FixedUpdate != null) b.m_fixedUpdate = (Action)cb.FixedUpdate.CreateDelegate(typeof(Action), b);
            if (cb.LateUpdate != null) b.m_lateUpdate = (Action)cb.LateUpdate.CreateDelegate(typeof(Action), b);
            s_behaviours.Add(b);
            Call(b, cb.Awake);
        }

        /// <summary>go is active in the hierarchy: Awake (once) then OnEnable for each behaviour, then the children, in order.</summary>
        internal static void Activate(GameObject go)
        {
            go.m_woken = true;
            var comps = go.m_components;
            for (int i = 0; i < comps.Count; i++)
            {
                if (!go.activeInHierarchy) return;
                if (comps[i] is Behaviour b)
                {
                    if (b is MonoBehaviour mb && !mb.m_awoken) Awaken(mb);
                    b.Refresh();
                }
            }
            var kids = go.m_transform.m_children;
            for (int i = 0; i < kids.Count && go.activeInHierarchy; i++)
                if (kids[i].m_go.m_activeSelf) Activate(kids[i].m_go);
        }

        /// <summary>go left the active hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (c is Behaviour b) b.Refresh();
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_go.m_activeSelf) Deactivate(child.m_go);
        }

        internal static void OnParentChanged(GameObject go, bool wasActive)
        {
            if (s_building) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive && go.m_woken) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                var batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (var b in batch)
                {
                    if (b.m_started || !b.m_live) continue;
                    b.m_started = true;
                    Call(b, b.m_cb.Start);
                }
            }
        }

        /// <summary>Update-like calls only on started, enabled behaviours of active objects; new ones wait for the next frame.</summary>
        static void ForEachLive(Func<MonoBehaviour, Action> pick)
        {
            for (int i = 0, n = s_behaviours.Count; i < n; i++)
            {
                var b = s_behaviours[i];
                var a = pick(b);
                if (a == null || !b.m_started || !b.m_live) continue;
                try { a(); }
                catch (Exception e) { LogException(e); }
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            var c = new Coroutine { m_owner = owner, m_root = routine, m_name = name };
            c.m_stack.Push(routine);
            (owner.m_routines ??= new List<Coroutine>()).Add(c);
            Advance(c);
            if (!c.m_done) s_coroutines.Add(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested, a Coroutine is waited for.</summary>
        static void Advance(Coroutine c)
        {
            c.m_waitFor = null;
            c.m_until = double.MinValue;
            c.m_frame = s_frame;
            while (true)
            {
                var top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; c.m_stack.Clear(); }
                if (c.m_done) return;
                if (!more)
                {
                    if (c.m_stack.Count > 0) c.m_stack.Pop();
                    if (c.m_stack.Count > 0) continue;
                    c.m_done = true;
                    c.m_owner.m_routines?.Remove(c);
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.m_stack.Push(nested); continue;
                    case WaitForSeconds w: c.m_until = s_time + w.m_seconds; return;
                    case Coroutine other: c.m_waitFor = other; return;
                    default: return;
                }
            }
        }

        static void RunCoroutines()
        {
            for (int i = 0, n = s_coroutines.Count; i < n; i++)
            {
                var c = s_coroutines[i];
                if (c.m_done || c.m_frame >= s_frame || s_time < c.m_until || (c.m_waitFor != null && !c.m_waitFor.m_done)) continue;
                if (c.m_owner.m_destroyed || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; continue; }
                Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.Frame >= s_frame || s_time < inv.Due || !s_invokes.Remove(inv) || inv.Owner.m_destroyed) continue;
                var m = FindMethod(inv.Owner.GetType(), inv.Method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                else Call(inv.Owner, m);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.m_destroyed) return;
            s_destroys.Add((obj, t > 0 ? s_time + t : double.MinValue));
        }

        static void RunDestroys()
        {
            var due = s_destroys;
            s_destroys = new List<(Object, double)>();
            foreach (var d in due)
            {
                if (s_time >= d.due) DestroyNow(d.obj);
                else if (!d.obj.m_destroyed) s_destroys.Add(d);
            }
        }

        /// <summary>OnDisable then OnDestroy for the object and all its children; then they compare equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead."); return; }
            if (obj is Component comp)
            {
                Retire(comp);
                if (comp is MonoBehaviour mb && mb.m_awoken) Call(mb, mb.m_cb.OnDestroy);
                comp.m_destroyed = true;
                comp.m_go.m_components.Remove(comp);
                return;
            }
            if (obj is not GameObject go) { obj.m_destroyed = true; return; }
            var tree = new List<GameObject>();
            Gather(go, tree);
            foreach (var g in tree) foreach (var c in g.m_components.ToArray()) Retire(c);
            foreach (var g in tree)
                foreach (var c in g.m_components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, mb.m_cb.OnDestroy);
            go.m_transform.Detach();
            foreach (var g in tree)
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components) c.m_destroyed = true;
            }
        }

        static void Retire(Component c)
        {
            if (c is Behaviour b && b.m_live) { b.m_live = false; b.OnLiveChanged(false); }
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var t in go.m_transform.m_children) Gather(t.m_go, into);
        }
    }

    public class Time
    {
        /// <summary>Scaled seconds of the frame; fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime => Engine.s_inFixedStep ? Engine.s_fixedDeltaTime : Engine.s_deltaTime;
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time, unlike Unity, which returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time => (float)Engine.s_time;
        public static float timeScale { get => Engine.s_timeScale; set => Engine.s_timeScale = Math.Max(0f, value); }
        public static float fixedDeltaTime { get => Engine.s_fixedDeltaTime; set => Engine.s_fixedDeltaTime = Math.Max(0.0001f, value); }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message ?? "Null");
        public static void LogError(object message) => Engine.Out.WriteLine("ERROR: " + message);
    }
}
