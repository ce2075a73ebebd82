// Stand-in for Unity's UnityEngine: Instantiate as a deep copy of the hierarchy with Unity's serialization rules;
// references into the copied hierarchy point at the copies, references outside stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // Unity's [Serializable] / [NonSerialized] are the serialization flags read here

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly Dictionary<Type, FieldInfo[]> s_serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The copy is named original(Clone); given a component, the copy's matching component is returned.
        /// An active copy wakes at once (Awake, OnEnable) when its parent is active.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool posed, Vector3 pos, Quaternion rot)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Unity can also instantiate other Objects, such as a ScriptableObject or a Material.
            // This stub throws ArgumentException for anything that is neither a GameObject nor a
            // Component.
            var src = original as GameObject ?? (original as Component)?.m_go
                ?? throw new ArgumentException("Only GameObjects and components can be instantiated here: " + original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map);
            copy.m_name = src.m_name + "(Clone)";
            var t = copy.m_transform;
            var st = src.m_transform;
            t.AttachTo(parent);
            if (posed) { t.position = pos; t.rotation = rot; }
            else if (parent is null || worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            if (!s_building && copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.m_name, src.m_transform is RectTransform) { m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
            map[src] = dst;
            map[src.m_transform] = dst.m_transform;
            for (int i = 1; i < src.m_components.Count; i++)
            {
                var c = (Component)Activator.CreateInstance(src.m_components[i].GetType(), true);
                dst.Attach(c);
                map[src.m_components[i]] = c;
            }
            foreach (var child in src.m_transform.m_children)
                CopyTree(child.m_go, map).m_transform.AttachTo(dst.m_transform);
            return dst;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(type))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        /// <summary>Unity's rules for script fields (public or [SerializeField], not static, readonly or [NonSerialized],
        /// of a serializable type); for the engine's own component classes every field not marked [NonSerialized].</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_serialized.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) != 0) continue;
                    if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) list.Add(f);
                }
            }
            return s_serialized[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            // An array or List whose elements are themselves arrays or Lists passes this test
            // here, and CopyValue copies it. Unity does not serialize nested collections, so in
            // Unity the clone's field does not get the original's contents.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                || (IsSerializableClass(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t));
        }

        static bool IsSerializableClass(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return v;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) r.Add(CopyValue(item, map, depth + 1));
                return r;
            }
            // Dictionary<,> carries the runtime's Serializable flag, so a public dictionary field
            // is kept, and its entries go into a new dictionary whose keys and values are shared,
            // not cloned. Unity does not serialize dictionaries, so its clone does not receive
            // these entries.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
            if (!IsSerializableClass(t) || v is Delegate) return null;
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var obj = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, obj, t, map, depth + 1);
            return obj;
        }
    }
}
