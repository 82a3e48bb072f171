/*
 * Turns Unity's EventTrigger callbacks into delegate fields that callers assign, and Get attaches
 * at most one listener per GameObject. Each override checks its delegate for null, so unassigned
 * events are ignored. Pointer, hover and selection events pass only the GameObject, while the drag
 * events also pass the PointerEventData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Valmevia
{
class EventTriggerListener : EventTrigger
{ 
    public delegate void VoidDelegate(GameObject go);
    public delegate void VoidEventDataDelegate(GameObject go,PointerEventData data);
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;

    public VoidEventDataDelegate onBeginDrag;
    public VoidEventDataDelegate onDrag;
    public VoidEventDataDelegate onDragEnd;
    public VoidDelegate onDrop;

    /// <summary>
    /// Reuses an existing listener on go or adds one, so repeated calls on the same object share
    /// the same delegate fields.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }


    public override void  OnPointerClick(PointerEventData eventData)
    {
        // clickCount is exactly 2 only for the second of two quick clicks. A count of 1 or 3 goes
        // to onClick, so a double click also fires onClick once for its first click.
        int tapCount = eventData.clickCount;
        if(tapCount==2)
        {
            if (onDoubleClick != null) onDoubleClick(gameObject);
        }else
        {
            if (onClick != null) onClick(gameObject);
        }

    }
    public override void  OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }
    public override void  OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }
    public override void  OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }
    public override void  OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }
    public override void  OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }

    public override void  OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject,eventData);
    }
    public override void  OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(gameObject, eventData);
    }
    public override void  OnEndDrag(PointerEventData eventData)
    {
        if (onDragEnd != null) onDragEnd(gameObject, eventData);
    }
    /// <summary>
    /// onDrop receives only the GameObject, not the event data, unlike the drag callbacks.
    /// </summary>
    public override void  OnDrop(PointerEventData eventData)
    {
        if (onDrop != null) onDrop(gameObject);
    }
}
}
