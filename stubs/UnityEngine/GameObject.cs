// Part of the stand-in for the Unity engine: GameObject (components, activation, lookups, SendMessage, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        internal bool asset;   // a prefab asset: never in the loop, no messages
        internal bool live;    // the activation last applied (Awake/OnEnable sent)
        internal bool dying;   // being destroyed

        public GameObject(string name) : this(name, typeof(Transform), false, true) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform), false, true)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool asset, bool register)
        {
            this.name = name;
            this.asset = asset;
            tr = (Transform)Activator.CreateInstance(transformType, true);
            Attach(tr);
            if (register) { Engine.Register(this); Engine.Refresh(this); }
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return type.IsInstanceOfType(tr) ? tr : null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Register(c);
            if (live && c is Behaviour b) Engine.Activate(b);
            return c;
        }

        void ReplaceTransform(Transform n)
        {
            var old = tr;
            n.go = this;
            n.localPosition = old.localPosition; n.localRotation = old.localRotation; n.localScale = old.localScale;
            n.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = n;
            n.children.AddRange(old.children);
            foreach (var c in n.children) c.parentT = n;
            comps[comps.IndexOf(old)] = n;
            tr = n;
            old.destroyed = true;
            Engine.ReplaceComponent(old, n);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false); return l.ToArray(); }

        void Collect<T>(List<T> list, bool first)
        {
            foreach (var c in comps)
                if (!c.destroyed && c is T t) { list.Add(t); if (first) return; }
        }
        void Collect(Type type, List<Component> list, bool first)
        {
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (first) return; }
        }

        // Depth-first, self first; inactive objects skipped unless includeInactive.
        internal void Descend(Action<GameObject> visit, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            visit(this);
            foreach (var child in tr.children.ToArray()) child.gameObject.Descend(visit, includeInactive);
        }
        // Self first, then the nearest ancestor outwards.
        internal void Ascend(Action<GameObject> visit, bool includeInactive)
        {
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.activeInHierarchy) visit(t.gameObject);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); Descend(g => g.Collect(l, false), includeInactive); return l.ToArray();
        }

        public Component GetComponentInParent(Type type)
        {
            var l = new List<Component>();
            Ascend(g => { if (l.Count == 0) g.Collect(type, l, true); }, false);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>(); Ascend(g => g.Collect(l, false), includeInactive); return l.ToArray();
        }

        // Calls every method of that name (any access, no parameter or one that takes value) on the
        // components of an active object.
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy && !destroyed)
                foreach (var c in comps.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour)) continue;
                    var m = Engine.FindMethod(c.GetType(), methodName, value, true);
                    if (m == null) continue;
                    received = true;
                    Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // By name among active scene objects.
        public static GameObject Find(string name)
        {
            // Names are compared whole here, so a path such as "Parent/Child" finds only an object
            // literally named that. Unity's GameObject.Find instead walks the hierarchy as a path
            // when the name contains a slash.
            foreach (var g in Engine.SceneObjects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
