// Engine stand-in: UnityEngine.GameObject (components, active state, Find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool template_;   // a loaded view (prefab): not in the scene, no lifecycle
        Transform transform_;

        /// <summary>
        /// The setter stores any number here, while Unity accepts only layers 0 to 31 and logs an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// The setter takes any string in this stub, whereas Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            tag = "Untagged";
            template_ = template;
            transform_ = new Transform();
            transform_.gameObject_ = this;
            components_.Add(transform_);
            if (!template) Engine.AddRoot(this);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelf_; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelf_ || destroyed_) return false;
                Transform p = transform_.parent_;
                return p == null ? !template_ : p.gameObject_.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool before = activeInHierarchy;
            activeSelf_ = value;
            Engine.ActiveChanged(this, before);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject Find(string name) { return Engine.Find(name); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (componentType == typeof(Transform)) return transform_;
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.gameObject_ = this;
            components_.Add(c);
        }

        static bool Live(Component c) { return !c.destroyed_; }

        public T GetComponent<T>()
        {
            foreach (Component c in components_)
                if (c is T && Live(c)) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components_)
                if (type.IsInstanceOfType(c) && Live(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components_)
                if (c.GetType().Name == type && Live(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components_)
                if (c is T && Live(c)) list.Add((T)(object)c);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components_)
                if (type.IsInstanceOfType(c) && Live(c)) list.Add(c);
            return list.ToArray();
        }

        // depth first, self first; inactive objects only when asked (a view template counts its own active flags)
        void Collect(Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            if (!includeInactive && !activeSelf_) return;
            foreach (Component c in components_)
                if (type.IsInstanceOfType(c) && Live(c))
                {
                    result.Add(c);
                    if (firstOnly) return;
                }
            foreach (Transform child in transform_.children_)
            {
                child.gameObject_.Collect(type, includeInactive, result, firstOnly);
                if (firstOnly && result.Count > 0) return;
            }
        }

        bool ParentsActive()
        {
            for (Transform p = transform_.parent_; p != null; p = p.parent_)
                if (!p.gameObject_.activeSelf_) return false;
            return true;
        }

        List<Component> InChildren(Type type, bool includeInactive, bool firstOnly)
        {
            var list = new List<Component>();
            if (includeInactive || ParentsActive()) Collect(type, includeInactive, list, firstOnly);
            return list;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = InChildren(typeof(T), includeInactive, true);
            return l.Count > 0 ? (T)(object)l[0] : default(T);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = InChildren(type, includeInactive, true);
            return l.Count > 0 ? l[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return InChildren(typeof(T), includeInactive, false).ConvertAll(c => (T)(object)c).ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return InChildren(type, includeInactive, false).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            var a = GetComponentsInParent<T>(false);
            return a.Length > 0 ? a[0] : default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform_; t != null; t = t.parent_)
                if (t.gameObject_.activeInHierarchy || t.gameObject_.template_)
                {
                    Component c = t.gameObject_.GetComponent(type);
                    if (c != null) return c;
                }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = transform_; t != null; t = t.parent_)
                if (includeInactive || t.gameObject_.activeInHierarchy || t.gameObject_.template_)
                    list.AddRange(t.gameObject_.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = Deliver(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            for (Transform t = transform_; t != null; t = t.parent_)
                found |= t.gameObject_.Deliver(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool found = Broadcast(methodName, parameter);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object parameter)
        {
            bool found = Deliver(methodName, parameter);
            foreach (Transform child in transform_.children_.ToArray())
                found |= child.gameObject_.Broadcast(methodName, parameter);
            return found;
        }

        // like the engine, messages reach only active objects
        bool Deliver(string methodName, object value)
        {
            bool found = false;
            if (!activeInHierarchy) return false;
            foreach (Component c in components_.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed_) continue;
                if (Engine.FindMethod(mb.GetType(), methodName, value) == null) continue;
                found = true;
                Engine.CallWithArg(mb, methodName, value, false);
            }
            return found;
        }
    }
}
