/*
 * When the InputField on this object gets a submit event, it fakes a pointer enter, a click and a
 * delayed exit on the assigned button. The button thus runs its click handler and briefly shows
 * its highlight.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(InputField))]
	[AddComponentMenu("UI/Extensions/Return Key Trigger")]
	public class ReturnKeyTriggersButton : MonoBehaviour, ISubmitHandler
	{
		private bool highlight = true;

		private EventSystem _system;

		public float highlightDuration = 0.2f;

		public Button button;

		// Use this for initialization
		void Start ()
		{
			_system = EventSystem.current;
		}

		private void RemoveHighlight()
		{
			button.OnPointerExit(new PointerEventData(_system));
		}

		public void OnSubmit (BaseEventData eventData)
		{
			if (highlight)
				button.OnPointerEnter(new PointerEventData(_system));

			button.OnPointerClick(new PointerEventData(_system));

			if (highlight)
				Invoke("RemoveHighlight", highlightDuration);
		}
}
}
