/*
 * A ScrollRect that gives its LongPressButton children a reference to itself at Start. When a drag
 * ends, it calls EndPress on the last button that checked in.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
public class LongPressScroll : ScrollRect
{
	[SerializeField]
	private LongPressButton pressedButton;
	public bool isDrag{get;private set;}
    protected override void Start ()
    {
		base.Start ();
        var buttons = GetComponentsInChildren<LongPressButton>();
        foreach (var button in buttons)
        {
			button.scroll = this;
        }
    }
		
	/// <summary>
	/// Records the caller as the pressed button and reports whether the view is currently being
	/// dragged.
	/// </summary>
	public bool CheckPressedStill(LongPressButton button)
	{
		pressedButton = button;
		if(isDrag)
		{
			return true;
		}
		return false;
	}

	public override void OnBeginDrag (PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		isDrag = true;
	}

	public override void OnEndDrag (PointerEventData eventData)
	{
		base.OnEndDrag (eventData);
		isDrag = false;
		if(pressedButton)
		{
			pressedButton.EndPress();
		}
		pressedButton = null;
	}
}
