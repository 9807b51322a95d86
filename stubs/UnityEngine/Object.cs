// Stand-in for UnityEngine.Object, ScriptableObject and Instantiate (Unity does not run here):
// Unity's null semantics, deferred Destroy, and cloning of serialized fields.
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string nameValue = "";
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() { return nameValue; }
        internal virtual void SetName(string value) { nameValue = value; }

        public int GetInstanceID() { return id; }
        /// <summary>
        /// Gives the short type name, as in "Cube (GameObject)". Unity gives the full name, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) { Engine.DestroyLater(obj, Time.time + t); return; }
            Engine.pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneData = SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, t => t.SetParent(parent, worldPositionStays));
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, t => { t.SetParent(parent, false); t.position = position; t.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (var c in go.components) if (c && type.IsInstanceOfType(c)) found.Add(c);
            }
            foreach (var so in Engine.assets) if (so && type.IsInstanceOfType(so)) found.Add(so);
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.assets.Add(so);
            Engine.CallMessage(so, "Awake");
            Engine.CallMessage(so, "OnEnable");
            return so;
        }
    }

    /// <summary>Unity's serialization rules, shared by Instantiate and JsonUtility.</summary>
    internal static class Serialization
    {
        public static IEnumerable<FieldInfo> Fields(Type t, Type stopAt)
        {
            for (; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return IsSerializableType(f.FieldType);
        }

        public static bool IsSerializableType(Type t)
        {
            // Through this recursion, nested collections such as int[][] or List<List<int>> count
            // as serializable here, though Unity does not serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract || t.Namespace == "UnityEngine" && t.IsValueType;
        }

        /// <summary>Copies a serialized value: Unity objects are remapped, serializable classes and collections copied.</summary>
        public static object Copy(object value, Func<Object, Object> remap)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return remap(o);
                case string _: return value;
                case Events.UnityEventBase ev: return ev.CloneWith(remap);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), remap), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Copy(item, remap));
                    return list;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute)) && !type.IsValueType) return value;
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                copy = Activator.CreateInstance(type, true);
            foreach (var f in Fields(type, null)) f.SetValue(copy, Copy(f.GetValue(value), remap));
            return copy;
        }
    }
}
