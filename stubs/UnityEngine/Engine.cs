// Stand-in for the Unity player loop (Unity does not run here): the MonoBehaviour life cycle in
// Unity's order, coroutines, Invoke, deferred destruction and messages found by reflection.
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal enum Phase { Update, EndOfFrame }

        internal sealed class Invocation
        {
            public readonly string method;
            public float at;
            public readonly float repeat;
            public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int loading;
        internal static bool creatingPrefab;

        internal static void Reset()
        {
            // Everything is destroyed as when the player stops (OnDisable, OnDestroy); what a static
            // still holds then compares equal to null.
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
            {
                try { DestroyNow(go); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            foreach (var a in assets) a.destroyed = true;
            objects.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear();
            pendingDestroy.Clear(); timedDestroy.Clear(); deferred.Clear();
            loading = 0; creatingPrefab = false;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
        }

        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            var key = (type, name, maxParams);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethod)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methodCache[key] = found;
        }

        /// <summary>Calls a message method by name (any access level) with its argument, if it takes one.</summary>
        internal static bool CallMessage(object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            try { m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            if (go.isPrefab) return c;
            if (loading > 0) { if (!deferred.Contains(go)) deferred.Add(go); return c; }
            if (go.activeInHierarchy) { Wake(c); c.OnActiveChanged(); }
            return c;
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            behaviours.Add(mb);
            CallMessage(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) EnableNow(mb);
        }

        static void EnableNow(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            CallMessage(mb, "OnEnable");
        }

        static void DisableNow(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        /// <summary>Runs Awake and OnEnable for what the batch (a scene build or a clone) deferred.</summary>
        internal static void EndLoading()
        {
            if (--loading > 0) return;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (var go in list.SelectMany(Hierarchy).Distinct().ToList())
                if (go && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) { Wake(c); c.OnActiveChanged(); }
        }

        internal static void Activate(GameObject root)
        {
            if (root.isPrefab || loading > 0) { if (!root.isPrefab && !deferred.Contains(root)) deferred.Add(root); return; }
            foreach (var go in Hierarchy(root).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabled) EnableNow(mb); }
                    else Wake(c);
                    c.OnActiveChanged();
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) { DisableNow(mb); mb.StopAllCoroutines(); }
                c.OnActiveChanged();
            }
        }

        internal static void ActiveStateMayHaveChanged(GameObject go, bool wasActive)
        {
            if (wasActive == go.activeInHierarchy || go.isPrefab) return;
            if (wasActive) foreach (var g in Hierarchy(go).ToList()) Deactivate(g);
            else Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                if (!mb.awoken || !mb.go.activeInHierarchy) return;
                if (mb.enabled) EnableNow(mb); else DisableNow(mb);
            }
            else if (b.go != null) b.OnActiveChanged();
        }

        internal static void DestroyLater(Object obj, float at) { timedDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in Hierarchy(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
                assets.Remove(obj);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                DisableNow(mb);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.OnActiveChanged();
        }

        /// <summary>Clones an object as Instantiate does: serialized fields copied, references inside the clone remapped.</summary>
        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                foreach (var f in Serialization.Fields(so.GetType(), typeof(ScriptableObject))) f.SetValue(copy, Serialization.Copy(f.GetValue(so), o => o));
                copy.name = so.name + "(Clone)";
                assets.Add(copy);
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasCreatingPrefab = creatingPrefab;
            creatingPrefab = false;
            loading++;
            try
            {
                var clone = CloneObject(sourceGo, null, map);
                clone.name = sourceGo.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
                place?.Invoke(clone.transform);
                if (!deferred.Contains(clone)) deferred.Add(clone);
                return map[original];
            }
            finally { creatingPrefab = wasCreatingPrefab; EndLoading(); }
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            }
            foreach (var child in src.transform.children) CloneObject(child.gameObject, go.transform, map);
            if (!src.activeSelf) go.SetActive(false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType && !f.IsInitOnly || Serialization.IsSerialized(f))
                        f.SetValue(dst, Serialization.Copy(f.GetValue(src), o => o != null && map.TryGetValue(o, out var m) ? m : o));
        }

        // ---- frame loop ----

        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                Each("FixedUpdate");
                foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            Each("Update");
            RunCoroutines(Phase.Update);
            RunInvokes();
            Each("LateUpdate");
            // OnGUI runs once per frame here, with no GUI event behind it; Unity calls it at least
            // twice a frame, for layout and repaint, and again for each input event.
            Each("OnGUI");
            RunCoroutines(Phase.EndOfFrame);
            foreach (var pair in timedDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                timedDestroy.Remove(pair);
                Object.Destroy(pair.Key);
            }
            FlushDestroy();
            SceneManager.ApplyPending();
            Input.EndFrame();
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || !mb || !mb.isActiveAndEnabled) continue;
                    mb.started = again = true;
                    var r = FindMethod(mb.GetType(), "Start", 0);
                    if (r == null) continue;
                    if (r.ReturnType == typeof(System.Collections.IEnumerator))
                        mb.StartCoroutine((System.Collections.IEnumerator)r.Invoke(mb, null));
                    else CallMessage(mb, "Start");
                }
            }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb && mb.isActiveAndEnabled) CallMessage(mb, message);
        }

        static void RunCoroutines(Phase p)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready(p)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var mb in behaviours.ToArray())
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (!mb || inv.at > Time.time || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                    // Here, a missing method is skipped without a message, and a method with one
                    // parameter receives that parameter type's default value; Unity's Invoke
                    // accepts only methods without parameters and logs an error when it finds
                    // none.
                    CallMessage(mb, inv.method);
                }
        }
    }
}
