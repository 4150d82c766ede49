// Stands in for UnityEngine.EventSystems of the Unity engine: UIBehaviour, the pointer handlers and their events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>
    /// Base of the UI components. Its messages are protected virtual, as in Unity, so a subclass may
    /// override them (calling base) or declare its own; the player loop calls the most derived one.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// Stand-in only: the host's pointer. Sends an event as Unity's input module does: to the nearest
    /// object, from go up through its parents, that has an active and enabled handler for it, and there
    /// to every such handler. A tap is Down, Up, Click; a hold is Down, frames, Up. Returns false when
    /// no object took the event. A handler's exception is logged and the others still run.
    /// </summary>
    public static class Pointer
    {
        public static bool Down(GameObject go) => Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));

        public static bool Up(GameObject go) => Send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));

        public static bool Click(GameObject go) => Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));

        private static bool Send<T>(GameObject go, Action<T, PointerEventData> send) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                        handlers.Add(handler);
                }
                if (handlers.Count == 0)
                    continue;
                PointerEventData data = new PointerEventData(null);
                foreach (T handler in handlers)
                {
                    try { send(handler, data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return true;
            }
            return false;
        }
    }
}
