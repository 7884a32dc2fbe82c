using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onLongPress after the pointer has been held on it for LongPressTime. A press that turns
/// into a drag of its LongPressScroll does not count; the scroll ends it.
/// </summary>
public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set by the LongPressScroll that contains this button.
    /// </summary>
    public LongPressScroll scroll;

    public float LongPressTime = 0.5f;

    public UnityEvent onLongPress = new UnityEvent();

    private bool mPressed;

    private float mPressTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        mPressed = true;
        mPressTime = 0f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        EndPress();
    }

    public void EndPress()
    {
        mPressed = false;
        mPressTime = 0f;
    }

    void Update()
    {
        if (!mPressed || (scroll != null && scroll.CheckPressedStill(this)))
        {
            return;
        }
        mPressTime += Time.deltaTime;
        if (mPressTime >= LongPressTime)
        {
            EndPress();
            onLongPress.Invoke();
        }
    }
}
