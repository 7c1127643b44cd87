// Stand-in for Unity (UnityEngine.EventSystems: EventSystem, UIBehaviour, input modules, event data, handler interfaces, ExecuteEvents).
// No geometry here: what lies under the pointer is the list `hits` that the host or a test fills; the input module
// turns a press of Input's mouse button (Input.Tap) into pointer down/up/click events on the first hit.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public readonly List<GameObject> hits = new List<GameObject>();
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        protected virtual void Update()
        {
            BaseInputModule module = currentInputModule;
            if (current == this && module != null && module.IsActive()) module.Process();
        }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in hits)
                if (go != null && go.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = go });
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        protected PointerEventData pressed;
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public override void Process()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressed = new PointerEventData(eventSystem) { position = Input.mousePosition };
                List<RaycastResult> results = new List<RaycastResult>();
                eventSystem.RaycastAll(pressed, results);
                pressed.pointerCurrentRaycast = results.Count > 0 ? results[0] : default;
                GameObject target = pressed.pointerEnter = pressed.pointerCurrentRaycast.gameObject;
                pressed.pointerPress = ExecuteEvents.ExecuteHierarchy(target, pressed, ExecuteEvents.pointerDownHandler)
                    ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                PointerEventData data = pressed;
                pressed = null;
                data.position = Input.mousePosition;
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(data.pointerEnter);
                if (click != null && click == data.pointerPress) ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp((PointerEventData)d);

        static bool Handles<T>(GameObject go) where T : IEventSystemHandler
        {
            foreach (T h in go.GetComponents<T>()) if (!(h is Behaviour b) || b.isActiveAndEnabled) return true;
            return false;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool handled = false;
            foreach (T h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) { functor(h, eventData); handled = true; }
            return handled;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handles<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            return Execute(handler, eventData, callbackFunction) ? handler : null;
        }
    }
}
