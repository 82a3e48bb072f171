// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): graphics, text, buttons, sliders, scroll rects, pointer events and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public int clickCount = 1;
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Every handler here has an empty body, unlike Unity's EventTrigger, which runs the callbacks
    /// set up in its triggers list.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnDrop(PointerEventData eventData) { }
    }

    /// <summary>Pointer input as the Player and tests give it: each handler of the object is called.</summary>
    public static class Pointer
    {
        public static void Click(GameObject go) { Send<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData { clickCount = 1 })); }
        public static void Down(GameObject go) { Send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData())); }
        public static void Up(GameObject go) { Send<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData())); }

        public static void Drag(GameObject go, Vector2 delta)
        {
            var data = new PointerEventData { delta = delta };
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            Send<IDragHandler>(go, h => h.OnDrag(data));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
        }

        static void Send<T>(GameObject go, Action<T> call)
        {
            foreach (T handler in go.GetComponents<T>()) call(handler);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Here every click invokes onClick. Unity's Button first checks that it is active and
        /// interactable and reacts only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class Slider : UIBehaviour
    {
        [SerializeField] private float m_Value;
        public float minValue;
        public float maxValue = 1f;
        /// <summary>
        /// Unity's Slider raises onValueChanged when the value changes and re-clamps the value when
        /// minValue or maxValue change. This stub does neither.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    /// <summary>A drag moves its content by the pointer's delta on the allowed axes and raises onValueChanged.</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector3 p = content.localPosition;
            content.localPosition = new Vector3(p.x + (horizontal ? eventData.delta.x : 0), p.y + (vertical ? eventData.delta.y : 0), p.z);
            // Unity's ScrollRect passes the normalized scroll position (0 to 1) to onValueChanged,
            // not the content's local position as here.
            onValueChanged.Invoke(new Vector2(content.localPosition.x, content.localPosition.y));
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
