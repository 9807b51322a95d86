// Stand-in for UnityEngine.PlayerPrefs and JsonUtility (Unity does not run here): a real key store
// saved to a file under Application.persistentDataPath, and JSON with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        /// <summary>Forgets what is held in memory; the next use reads the saved file again (a restart).</summary>
        internal static void Unload() { store = null; }

        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }
        public static void DeleteAll() { store = new Store(); }
        /// <summary>
        /// Changes reach the file only through Save. Unity also writes PlayerPrefs when the
        /// application quits, but nothing here saves on quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                    WriteObject(w, obj);
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            // Any type with a constructor is created here, including MonoBehaviour and
            // ScriptableObject subclasses. Unity's FromJson rejects those types with an
            // ArgumentException and accepts them only in FromJsonOverwrite.
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            try
            {
                using (var doc = JsonDocument.Parse(json)) ReadObject(doc.RootElement, objectToOverwrite);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static Type StopType(Type t) { return typeof(Object).IsAssignableFrom(t) ? typeof(MonoBehaviour).IsAssignableFrom(t) ? typeof(MonoBehaviour) : typeof(ScriptableObject) : null; }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (var f in Serialization.Fields(obj.GetType(), StopType(obj.GetType())))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                // Every null is written as {}, whereas Unity writes "" for a null string field and
                // [] for a null array or List field.
                case null: w.WriteStartObject(); w.WriteEndObject(); return;
                case string s: w.WriteStringValue(s); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); return;
                case float f: w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: w.WriteNumberValue(d); return;
                case Object o: w.WriteStartObject(); w.WriteNumber("instanceID", o.GetInstanceID()); w.WriteEndObject(); return;
                case IList list:
                    w.WriteStartArray();
                    foreach (var item in list) WriteValue(w, item);
                    w.WriteEndArray();
                    return;
            }
            if (v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else WriteObject(w, v);
        }

        static void ReadObject(JsonElement e, object target)
        {
            foreach (var f in Serialization.Fields(target.GetType(), StopType(target.GetType())))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => ReadValue(x, elementType, null)).ToList();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = current ?? Activator.CreateInstance(t, true);
            ReadObject(e, obj);
            return obj;
        }
    }
}
