// Part of the stand-in for the Unity engine: Object (identity, null semantics of destroyed objects, Destroy,
// Instantiate, FindObjectOfType) and the cloning that Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // the Serializable / NonSerialized markers are read as Unity reads them

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        internal virtual string GetName() { return objName; }
        internal virtual void SetName(string value) { objName = value ?? ""; }
        public string name { get { return GetName(); } set { SetName(value); } }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        // The engine side of a destroyed object throws, as a script reaching it does in Unity.
        internal void CheckAlive()
        {
            if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        // Removed at the end of the frame (after t seconds of game time when t > 0).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        /// <summary>
        /// In this stub, Destroy of an object that is already destroyed or null does nothing. That
        /// includes an object whose destruction is still queued, since it is not yet marked
        /// destroyed.
        /// </summary>
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        // Active scene objects only, never prefab assets.
        public static Object FindObjectOfType(Type type) { foreach (var o in Engine.FindAll(type)) return o; return null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    // Instantiate: copies a GameObject tree; each component is a new instance (its field initializers run) given the
    // source's serialized fields, with references to objects inside the source tree re-pointed to the copies.
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An original that is neither a GameObject nor a component is copied with
                // MemberwiseClone in this stub. Lists and other reference fields are therefore
                // shared with the original, and [NonSerialized] fields are copied too. Unity
                // instead builds a new instance and copies only its serialized data.
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject root = Build(source, map, made);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            foreach (var g in made) Engine.Register(g);
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject Build(GameObject s, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var g = new GameObject(s.name, s.transform.GetType(), false, false);
            g.activeSelfFlag = s.activeSelfFlag;
            made.Add(g);
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in s.transform.children)
            {
                var cg = Build(child.gameObject, map, made);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        static readonly object Skip = new object();

        // Serialized: public fields without [NonSerialized], others with [SerializeField]; in the engine's own types
        // every field without [NonSerialized] (their state is what Unity serializes for built-in components).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && t.Assembly != EngineAssembly && !f.IsDefined(typeof(SerializeField), false)) continue;
                    var v = Copy(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            // Structs are copied whole here. An Object reference inside a struct field keeps
            // pointing into the source tree, where Unity re-points references in a [Serializable]
            // struct's fields. Structs that Unity does not serialize are copied as well.
            if (t.IsValueType || v is string) return v;
            if (v is Delegate || depth > 7) return Skip;
            var element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (element != null && typeof(Delegate).IsAssignableFrom(element)) return Skip;
            if (t.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map, depth + 1); n.SetValue(e == Skip ? null : e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) { var e = Copy(item, map, depth + 1); n.Add(e == Skip ? null : e); }
                return n;
            }
            // Any [Serializable] class with a parameterless constructor is copied field by field
            // here. That includes framework collections such as Dictionary, which Unity's
            // serializer does not copy at all.
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }
}
