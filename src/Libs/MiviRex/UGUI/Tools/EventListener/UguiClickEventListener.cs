/*
 * Relays Unity UI event-system callbacks on one object to public delegate fields, passing the
 * GameObject. It also adds an optional press-scale tween with DOTween and a click sound. Callers
 * assign handlers after Get, and unset delegates are skipped. Pointer down and up fire onPress
 * with true and false after the onDown and onUp delegates.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UguiClickEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler,
        IPointerUpHandler, ISelectHandler, IUpdateSelectedHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void PressDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public PressDelegate onPress;

    /// <summary>
    /// Sound id passed to AudioManager on each click; Init and Get overwrite it.
    /// </summary>
    public uint sound = 0;

    private const float SCALE = 1.2f;
    private const float DOWN_SCALE_TIME = 0.05f;
    private const float UP_SCALE_TIME = 0.05f;

    private Vector3 origin;
    private RectTransform rect;
    public bool clickAnimation;

    private Action OnPressAnim;

    private void Awake()
    {
        rect = this.gameObject.GetComponent<RectTransform>();
        // Captured once in Awake as the resting scale that the release tween returns to.
        origin = rect.localScale;
    }

    private void OnPress(bool isPress)
    {
        if (null != onPress)
        {
            onPress(gameObject, isPress);
        }
    }

    public void Init(uint sound, bool animation)
    {
        this.sound = sound;
        this.clickAnimation = animation;
    }
    public static UguiClickEventListener Get(GameObject go, uint type = 0, bool animation = true)
    {
        // Reuses an existing listener, including a subclass, since GetComponent matches derived
        // types. Init runs on every call, so the last caller's sound and animation settings win.
        UguiClickEventListener listener = go.GetComponent<UguiClickEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UguiClickEventListener>();
        }
        go.GetComponent<UguiClickEventListener>().Init(type, animation);
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (null != onClick)
        {
            onClick(this.gameObject);
        }
        // The sound plays on every click even when no onClick handler is set.
        com.audio.AudioManager.PlayClickAudio(sound);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if (clickAnimation)
        {
            // Only x and y grow. For example, an origin of (1,1,1) tweens to (1.2,1.2,1) over 0.05
            // seconds.
            Vector3 targetScale = new Vector3(origin.x * SCALE, origin.y * SCALE, origin.z);
            rect.DOScale(targetScale, DOWN_SCALE_TIME).SetAutoKill(true);
        }

        if (null != onDown)
        {
            onDown(this.gameObject);
        }
        OnPress(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (null != onEnter)
        {
            onEnter(this.gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (null != onExit)
        {
            onExit(this.gameObject);
        }
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        if (clickAnimation)
        {
            // Returns to the scale captured in Awake, not to the scale at the moment of the press.
            rect.DOScale(origin, UP_SCALE_TIME).SetAutoKill(true);
        }

        if (null != onUp)
        {
            onUp(this.gameObject);
        }
        OnPress(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (null != onSelect)
        {
            onSelect(this.gameObject);
        }
    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        if (null != onUpdateSelect)
        {
            onUpdateSelect(this.gameObject);
        }
    }
}
