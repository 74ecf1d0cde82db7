// Engine stand-in: UnityEngine.Component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_ == null ? null : gameObject_.transform; } }

        /// <summary>
        /// When gameObject_ is null, name falls back to this object's own name and transform is
        /// null. Unity creates components only through AddComponent, so they always have a
        /// GameObject and share its name. Here tag, CompareTag, the lookups and the messages below
        /// throw NullReferenceException in that case.
        /// </summary>
        public override string name
        {
            get { return gameObject_ == null ? base.name : gameObject_.name; }
            set { if (gameObject_ == null) base.name = value; else gameObject_.name = value; }
        }

        public string tag
        {
            get { return gameObject_.tag; }
            set { gameObject_.tag = value; }
        }

        public bool CompareTag(string tag) { return gameObject_.CompareTag(tag); }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject_.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject_.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject_.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject_.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObject_.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject_.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { gameObject_.GetComponentsInChildren<T>(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject_.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject_.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return gameObject_.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return gameObject_.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject_.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject_.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject_.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject_.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject_.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { gameObject_.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { gameObject_.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject_.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObject_.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { gameObject_.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject_.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject_.BroadcastMessage(methodName, parameter, options); }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
