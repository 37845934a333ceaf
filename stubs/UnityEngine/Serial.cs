// Stand-in for Unity's serializer: serialized-field defaults (AddComponent, CreateInstance) and Instantiate's deep copy
// with references into the cloned hierarchy remapped to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    internal static class Serial
    {
        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type t)
        {
            if (cache.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var k = t; k != null && !bases.Contains(k); k = k.BaseType)
                list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => !x.IsInitOnly && !x.IsNotSerialized && (x.IsPublic || x.IsDefined(typeof(SerializeField), true))
                                && !typeof(Delegate).IsAssignableFrom(x.FieldType)));
            return cache[t] = list.ToArray();
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        internal static void FillDefaults(object o, int depth = 0)
        {
            foreach (var f in Fields(o.GetType()))
                if (f.GetValue(o) == null) { var v = DefaultFor(f.FieldType, depth); if (v != null) f.SetValue(o, v); }
        }

        static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) return Activator.CreateInstance(t);
            // Nesting of [Serializable] classes stops after 7 levels here, below Unity's
            // serializer depth limit of 10.
            if (depth < 7 && IsSerializableClass(t)) { var o = Activator.CreateInstance(t); FillDefaults(o, depth + 1); return o; }
            return null;
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object uo: return map != null && map.TryGetValue(uo, out var c) ? c : uo;
                case string _: return v;
                case UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
            }
            var t = v.GetType();
            // A struct is copied as a whole, so a list or array inside it stays shared between the
            // original and the clone, where Unity gives the clone its own copy.
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map));
                return nl;
            }
            if (IsSerializableClass(t)) { var n = Activator.CreateInstance(t); CopyFields(v, n, map); return n; }
            // Other reference values, such as a Dictionary or an instance of a class without
            // [Serializable], are shared with the clone by reference. Unity doesn't serialize
            // them, so its clone keeps what its field initializer gives.
            return v;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }
    }

    internal static class Clone
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var n = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serial.CopyFields(so, n, null);
                n.name = so.name + "(Clone)";
                return n;
            }
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Host.building++;
            try
            {
                copy = Build(go, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component oc && !(oc is Transform))
                    {
                        Serial.CopyFields(oc, pair.Value, map);
                        if (oc is Behaviour ob) ((Behaviour)pair.Value).EnabledField = ob.enabled;
                        ((Component)pair.Value).OnCloned(oc);
                    }
                copy.name = go.name + "(Clone)";
                copy.transform.SetParent(parent, worldStays);
                if (parent == null && !worldStays) { copy.transform.localPosition = go.transform.localPosition; }
            }
            finally { Host.building--; }
            if (copy.IsLive && Host.building == 0) Host.ActivateTree(copy);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            var types = src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            var g = new GameObject(src.name, types) { tag = src.tag, layer = src.layer };
            g.selfActive = src.selfActive;
            var st = src.transform; var gt = g.transform;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            if (st is RectTransform sr && gt is RectTransform gr) { gr.sizeDelta = sr.sizeDelta; gr.pivot = sr.pivot; gr.anchorMin = sr.anchorMin; gr.anchorMax = sr.anchorMax; }
            map[src] = g; map[st] = gt;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(g);
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in st.children.ToList())
            {
                var cg = Build(child.gameObject, map);
                Host.RemoveRoot(cg);
                cg.transform.parentT = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }
    }
}
