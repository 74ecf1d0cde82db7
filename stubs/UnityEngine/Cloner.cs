// Engine stand-in: Object.Instantiate as a deep copy of a GameObject tree, remapping references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null) || original.destroyed_)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            GameObject src = comp != null ? comp.gameObject_ : original as GameObject;
            if (src == null)
            {
                // Any other object gets every field copied as is, private and unserialized ones
                // too, with nested class instances shared and no constructor run; Unity copies
                // only serialized fields and duplicates nested serializable classes.
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                foreach (FieldInfo f in AllFields(original.GetType(), typeof(object)))
                    f.SetValue(copy, f.GetValue(original));
                copy.instanceId_ = Object.NextId();
                copy.destroyed_ = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            foreach (var pair in map)
            {
                var c = pair.Key as Component;
                if (c != null && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            root.name = src.name + "(Clone)";
            Unmark(root);
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parent_ = parent;
                parent.children_.Add(rt);
                if (worldSpace)
                {
                    rt.position = src.transform.position;
                    rt.rotation = src.transform.rotation;
                }
            }
            else Engine.AddRoot(root);
            if (pos.HasValue)
            {
                rt.position = pos.Value;
                rt.rotation = rot.Value;
            }
            Engine.Activate(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelf_ = src.activeSelf_;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components_)
            {
                if (c is Transform || c.destroyed_) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children_)
            {
                if (child.gameObject_.destroyed_) continue;
                GameObject cc = CopyTree(child.gameObject_, map);
                cc.transform.parent_ = t;
                t.children_.Add(cc.transform);
            }
            return go;
        }

        static void Unmark(GameObject go)
        {
            go.template_ = false;
            foreach (Transform c in go.transform.children_) Unmark(c.gameObject_);
        }

        // instance fields below the engine's own base classes, most derived first
        internal static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // what the engine serializes: public or [SerializeField] fields; in the stand-ins (which do not mark
        // their fields) every field but [NonSerialized] ones; delegates and readonly fields never
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabled_ = b.enabled_;
            CopyObjectFields(src, dst, map, 0);
        }

        static void CopyObjectFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in AllFields(src.GetType(), null))
            {
                if (!Serialized(f)) continue;
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null here, while Unity's serializer fills a null field of a
            // serializable class with a new instance.
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 7) return Skip;
            // a list or array of something the engine does not copy is left as the new component made it
            var arr = v as Array;
            if (arr != null)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), map, depth + 1);
                    if (e == Skip) return Skip;
                    na.SetValue(e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object ce = CopyValue(e, map, depth + 1);
                    if (ce == Skip) return Skip;
                    nl.Add(ce);
                }
                return nl;
            }
            if ((t.IsSerializable || t.Assembly == typeof(Object).Assembly) && !(v is Delegate) && !(v is IEnumerable))
            {
                // The copy takes the value's runtime type, while Unity serializes such a field as
                // its declared type, so a subclass value comes back as the base class.
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) ctor.Invoke(copy, null);
                CopyObjectFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
