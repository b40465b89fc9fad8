/*
 * Extends the click listener with drag delegates that also receive the pointer event data. The
 * remaining handlers are empty. Implementing them still makes the event system deliver drag, drop,
 * scroll, move, submit, cancel and deselect to this object rather than to a parent handler such as
 * an enclosing ScrollRect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UguiEventListener : UguiClickEventListener, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler,
        IEndDragHandler, IDropHandler, IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler,
        IMoveHandler, ISubmitHandler, ICancelHandler
{
    public delegate void DragDelegate(GameObject go, PointerEventData eventData);
    public DragDelegate onBeginDrag;
    public DragDelegate onDrag;
    public DragDelegate onEndDrag;

    public static new UguiEventListener Get(GameObject go, uint type = 0, bool animation = true)
    {
        // Hides the base Get in order to add this subclass. An object that holds only the base
        // listener gets a second component, because this lookup does not match the base type.
        UguiEventListener listener = go.GetComponent<UguiEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UguiEventListener>();
        }
        go.GetComponent<UguiEventListener>().Init(type, animation);
        return listener;
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (null != onBeginDrag)
        {
            onBeginDrag(gameObject, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (null != onDrag)
        {
            onDrag(gameObject, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (null != onEndDrag)
        {
            onEndDrag(gameObject, eventData);
        }
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }

    public void OnMove(AxisEventData eventData)
    {

    }

    public void OnScroll(PointerEventData eventData)
    {
    }

    public void OnSubmit(BaseEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }

    public void OnCancel(BaseEventData eventData)
    {
    }
}
