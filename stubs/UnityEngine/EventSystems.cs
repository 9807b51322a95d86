// Stand-in for UnityEngine.EventSystems (Unity does not run here): the event system runs its input module
// each frame; raycasters report what the host says lies under the gaze (there is no renderer).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored, and there is no used flag; Unity's BaseEventData
        /// keeps the event system and lets a handler mark the event as used.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
        public Vector3 worldPosition { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public BaseInputModule currentInputModule => GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled);

        protected virtual void OnEnable() { if (current == null) current = this; }
        /// <summary>
        /// Disabling the current system leaves current null here, even if another system is
        /// enabled; Unity then makes the next enabled event system current.
        /// </summary>
        protected virtual void OnDisable() { if (current == this) current = null; }
        protected virtual void Update() { if (current == this) currentInputModule?.Process(); }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<BaseRaycaster>())
                if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
            // Results are ordered by distance alone; Unity also compares camera depth, sorting
            // layer, sorting order and other priorities before distance.
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
        /// <summary>Sends exit and enter as the pointer moves from one object to another.</summary>
        protected void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnterTarget)
        {
            if (data.pointerEnter == newEnterTarget) return;
            if (data.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = newEnterTarget;
            if (newEnterTarget != null) ExecuteEvents.ExecuteHierarchy(newEnterTarget, data, ExecuteEvents.pointerEnterHandler);
        }
    }

    public class StandaloneInputModule : BaseInputModule
    {
        /// <summary>
        /// This is empty here, so the module never sends anything; Unity's StandaloneInputModule
        /// turns mouse, touch and keyboard input into pointer and navigation events.
        /// </summary>
        public override void Process() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        /// <summary>What the host says lies under the gaze, when this raycaster can see it.</summary>
        protected void AddHostTarget(List<RaycastResult> results, Func<GameObject, bool> hits)
        {
            var target = Host.GazeTarget;
            if (target == null || !target.activeInHierarchy || !hits(target)) return;
            var cam = eventCamera;
            float distance = cam == null ? 0f : Vector3.Distance(cam.transform.position, Host.GazePoint);
            results.Add(new RaycastResult { gameObject = target, distance = distance, worldPosition = Host.GazePoint });
        }
    }

    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            AddHostTarget(resultAppendList, g => g.GetComponents<Collider>().Any(c => c.enabled));
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => Camera.main;
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            AddHostTarget(resultAppendList, g => g.GetComponents<UI.Graphic>().Any(c => c.raycastTarget && c.isActiveAndEnabled));
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);

        static IEnumerable<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            return target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled);
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return go != null && Handlers<T>(go).Any(); }
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = Handlers<T>(target).ToList();
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent) if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }
    }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16 }

    /// <summary>
    /// Only pointer enter, exit, click and select reach the entries here, so entries with any other
    /// EventTriggerType never run; Unity's EventTrigger also dispatches the rest, such as
    /// PointerDown or Drag.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in m_Delegates.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Run(EventTriggerType.Select, eventData); }
    }
}
