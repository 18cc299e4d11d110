// Stand-in for the Unity engine: UnityEvent/UnityAction (UnityEngine.Events), pointer events and EventTrigger (UnityEngine.EventSystems), and the host's taps and drags.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();

        internal void Add(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        internal void Remove(Delegate call) => calls.RemoveAll(c => c.Equals(call));

        /// <summary>A copy of the same type whose listeners went through retarget.</summary>
        internal UnityEventBase CloneWith(Func<Delegate, Delegate> retarget)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls) copy.calls.Add(retarget(d));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        /// <summary>Calls the listeners registered when Invoke starts.</summary>
        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in calls.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>position is a world point (world and screen share one space).</summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public enum EventTriggerType
    {
        PointerClick = 4,
    }

    /// <summary>Turns pointer events on its object into UnityEvents, one entry per event kind.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal bool Handles(EventTriggerType id) => triggers.Any(e => e.eventID == id);

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray())
            {
                if (e.eventID == id) e.callback.Invoke(data);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Delivers a tap: false when go is inactive, is a scene object without an enabled Collider2D (no raycast hits it), or a full-screen raycast Graphic drawn above swallows it. Runs no frame.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Hit(go)) return false;
            Vector3 p = go.transform.position;
            var data = new PointerEventData { position = p };
            Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return true;
        }

        /// <summary>Presses go, drags it onto onto (contact between their colliders), holds it there `frames` frames, lets go.</summary>
        public static bool Drag(GameObject go, GameObject onto, int frames = 1)
        {
            if (!Hit(go)) return false;
            Vector3 start = go.transform.position, end = onto.transform.position;
            var data = new PointerEventData { position = start };
            Pointer<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.position = end;
            Pointer<IDragHandler>(go, h => h.OnDrag(data));
            Collider2D a = go.GetComponent<Collider2D>(), b = onto.GetComponent<Collider2D>();
            Contact contact = a != null && b != null ? BeginContact(a, b) : null;
            for (int i = 0; i < frames; i++)
            {
                Pointer<IDragHandler>(go, h => h.OnDrag(data));
                Frame();
            }
            if (contact != null) EndContact(contact);
            Pointer<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return true;
        }

        static bool Hit(GameObject go) =>
            go != null && go.activeInHierarchy && (go.transform is RectTransform || HasCollider(go)) && !Blocked(go);

        /// <summary>True when an active, enabled, raycast-target Graphic stretched over the whole screen (anchors (0,0)-(1,1)) is drawn after go's subtree.</summary>
        static bool Blocked(GameObject go)
        {
            List<GameObject> order = Ordered();
            var subtree = new List<GameObject>();
            Preorder(go, subtree);
            for (int k = IndexRef(order, go) + subtree.Count; k < order.Count; k++)
            {
                GameObject o = order[k];
                if (!o.activeInHierarchy || !(o.transform is RectTransform rt)) continue;
                if (rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.one) continue;
                if (o.components.OfType<Graphic>().Any(g => g.isActiveAndEnabled && g.raycastTarget)) return true;
            }
            return false;
        }

        /// <summary>Sends to every handler on the nearest object, from go upward, that has an enabled handler of that kind.</summary>
        static void Pointer<T>(GameObject go, Action<T> call) where T : class
        {
            if (!go.activeInHierarchy) return;
            for (GameObject o = go; !ReferenceEquals(o, null); o = o.parentGo)
            {
                List<Component> handlers = o.components.Where(c => c is T && Accepts(c)).ToList();
                if (handlers.Count == 0) continue;
                foreach (Component c in handlers)
                {
                    if (Accepts(c)) call(c as T);
                }
                return;
            }
        }

        static bool Accepts(Component c) =>
            !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled) && (!(c is EventTrigger t) || t.Handles(EventTriggerType.PointerClick));

        static bool HasCollider(GameObject go)
        {
            Collider2D c = go.GetComponent<Collider2D>();
            return c != null && c.enabled;
        }
    }
}
