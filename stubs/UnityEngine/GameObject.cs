// Stand-in for UnityEngine.GameObject (Unity does not run here): components, activation with the
// MonoBehaviour life cycle, tags, layers and messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool isPrefab;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isPrefab = Engine.creatingPrefab;
            if (!isPrefab) { sceneData = SceneManager.ActiveScene; Engine.objects.Add(this); }
            Engine.AddComponent(this, typeof(Transform));
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.Hierarchy(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (value) Engine.Activate(this);
            else foreach (var g in before) Engine.Deactivate(g);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => (c as Object) != null); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => c).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                    if (mb) received |= Engine.CallMessage(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so a missing receiver is never logged. Unity
            // logs an error under RequireReceiver when nothing in the hierarchy receives the
            // message.
            foreach (var g in Engine.Hierarchy(this).ToList()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Only an exact name match is found here. Unity also takes a slash-separated path such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.tag == tag); }
    }
}
