// Stand-in for UnityEngine.EventSystems: a pointer press / move / release at screen points (host API on EventSystem)
// is hit-tested through the enabled Physics2DRaycasters against Collider2Ds and sent as Unity's pointer events.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public float distance;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition, delta;
        public GameObject pointerPress, pointerDrag, rawPointerPress;
        public bool dragging, eligibleForClick;
        public RaycastResult pointerPressRaycast, pointerCurrentRaycast;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

        static bool Receives(Component c) { return !(c is Behaviour b) || b.isActiveAndEnabled; }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => Receives(h as Component)).ToArray();
            foreach (T h in handlers) Engine.Guard(() => functor(h, eventData));
            return handlers.Length > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => Receives(h as Component))) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            Execute(handler, eventData, functor);
            return handler;
        }
    }

    public class BaseRaycaster : Behaviour { }

    public class Physics2DRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Only a Camera on this same GameObject is used, and a missing one means no hits; Unity's
        /// raycaster falls back to Camera.main when there is none.
        /// </summary>
        public Camera eventCamera { get { return GetComponent<Camera>(); } }

        internal bool Raycast(Vector2 screen, out RaycastResult result)
        {
            result = default(RaycastResult);
            Camera cam = eventCamera;
            if (cam == null) return false;
            Ray ray = cam.ScreenPointToRay(screen);
            float best = float.MaxValue;
            // Every enabled Collider2D on an active object is tested, with no layer or culling
            // mask and no far-clip limit, and only the nearest hit is kept; Unity's
            // Physics2DRaycaster filters by the camera's culling mask and its event mask, stops
            // the ray at the far clip plane and reports every hit.
            foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (!c.enabled || Math.Abs(ray.direction.z) < 1e-6f) continue;
                    float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                    Vector3 p = ray.GetPoint(t);
                    if (t < 0f || t >= best || !c.Contains(c.transform.InverseTransformPoint(p))) continue;
                    best = t;
                    result = new RaycastResult { gameObject = go, worldPosition = p, distance = t };
                }
            return result.gameObject != null;
        }
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public static int pixelDragThreshold = 10;
        static PointerEventData pointer;

        static RaycastResult HitTest(Vector2 screen)
        {
            if (screen.x < 0f || screen.y < 0f || screen.x > Screen.width || screen.y > Screen.height) return default(RaycastResult);  // no finger there
            // The first enabled raycaster that reports a hit decides the result; Unity's
            // EventSystem gathers hits from all raycasters and sorts them before choosing.
            foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (Physics2DRaycaster r in go.GetComponents<Physics2DRaycaster>())
                    if (r.enabled && r.Raycast(screen, out RaycastResult hit)) return hit;
            return default(RaycastResult);
        }

        /// <summary>Host: a finger goes down at a screen point.</summary>
        public static void Press(Vector2 screen)
        {
            RaycastResult hit = HitTest(screen);
            pointer = new PointerEventData { position = screen, pressPosition = screen, eligibleForClick = true, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
            if (hit.gameObject == null) return;
            // Unlike Unity's input module, no pointer-enter, pointer-exit or
            // initialize-potential-drag events are sent on a press.
            pointer.pointerPress = ExecuteEvents.ExecuteHierarchy(hit.gameObject, pointer, ExecuteEvents.pointerDownHandler)
                                   ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject);
            pointer.rawPointerPress = hit.gameObject;
            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit.gameObject);
        }

        /// <summary>Host: the finger moves to a screen point.</summary>
        public static void Move(Vector2 screen)
        {
            if (pointer == null) return;
            pointer.delta = screen - pointer.position;
            pointer.position = screen;
            if (pointer.pointerDrag == null) return;
            if (!pointer.dragging && (screen - pointer.pressPosition).magnitude >= pixelDragThreshold)
            {
                ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
                pointer.dragging = true;
                pointer.eligibleForClick = false;
            }
            if (!pointer.dragging) return;
            if (pointer.pointerPress != pointer.pointerDrag && pointer.pointerPress != null)
            {
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                pointer.pointerPress = null;
            }
            ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
        }

        /// <summary>Host: the finger lifts.</summary>
        public static void Release()
        {
            if (pointer == null) return;
            PointerEventData e = pointer;
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            GameObject over = HitTest(e.position).gameObject;
            if (e.eligibleForClick && e.pointerPress != null && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            // Unity also sends a drop event to the object under the pointer before ending a drag;
            // this stub has no drop handler.
            if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            e.pointerPress = e.pointerDrag = null;
            e.dragging = false;
            pointer = null;
        }
    }

    public enum EventTriggerType { PointerClick = 4 }

    /// <summary>Unity's EventTrigger, plainly: pointer-click entries whose listeners the scene joins.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public class TriggerEvent
        {
            event Action<BaseEventData> listeners;
            public void AddListener(Action<BaseEventData> call) { listeners += call; }
            public void Invoke(BaseEventData eventData) { if (listeners != null) listeners(eventData); }
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public System.Collections.Generic.List<Entry> triggers = new System.Collections.Generic.List<Entry>();

        public void OnPointerClick(PointerEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray()) if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(eventData);
        }
    }
}
