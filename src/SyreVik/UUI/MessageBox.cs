/*
 * A modal message panel drawn from a recycle cache. Each static Show helper takes a box from
 * Cache. The instance Show methods attach it to the CanvasControl canvas, clear leftovers with
 * Reset, fill the labels, store one reply callback and open it. OnConfirm and OnCancel play a
 * sound, call whichever callbacks are set and close the box. Closing plays the Close animation
 * when there is an Animator, then returns the box to the cache for the next caller.
 * SetOnCloseCallback must be called after a Show method, because Reset clears the close callback.
 */
using SyreVik.Framework;
using SyreVik.Util;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SyreVik.Localization;

namespace SyreVik.UUI
{
    public class MessageBox : BaseUiPanel
    {
		public static readonly string Name = "UIPrefabs/MessageBox";
		public const string EventMessageBoxShow = "EventMessageBoxShow";	
        /// <summary>
        /// Created on first access from the RecycleableManager, keyed by the prefab path in Name,
        /// and shared by every box.
        /// </summary>
        public static RecycleableCache<MessageBox> Cache
        {
            get { return _cache ?? (_cache = GameManager.GetFramework<RecycleableManager>().GetCache<MessageBox>(Name)); }
        }

        /// <summary>
        /// Each read calls Cache.Generator anew rather than keeping a stored box.
        /// </summary>
        public static MessageBox Instance
        {
            get { return Cache.Generator(); }
        }
        /// <summary>
        /// Logs an error and returns null when the cache yields no box; the confirm and input
        /// variants return quietly instead.
        /// </summary>
        public static MessageBox ShowMessage(string inTitle, string inMessage, System.Action inCallback)
        {
			MessageBox msgbox = Cache.Generator();
            if (msgbox == null)
            {
                Debug.LogError("MessageBox is null.");
                return null;
            }
            msgbox.Show(inTitle, inMessage, inCallback);
            return msgbox;
        }
		public static MessageBox ShowConfirmMessage(string inTitle, string inMessage, System.Action<bool> inCallback)
        {
			MessageBox msgbox = Cache.Generator();
			if (msgbox == null)
			{
			    return null;
			}
            msgbox.ShowConfirm(inTitle, inMessage, inCallback);
            return msgbox;
        }
		/// <summary>
		/// Same as the two-argument confirm helper, but passes custom button labels through to
		/// ShowConfirm.
		/// </summary>
		public static MessageBox ShowConfirmMessage( string inTitle, string inMessage, string inConfirmText, string inCancelText, System.Action<bool> inCallback)
        {
			MessageBox msgbox = Cache.Generator();
			if (msgbox == null)
			{
			    return null;
			}
            msgbox.ShowConfirm(inTitle, inMessage, inConfirmText, inCancelText, inCallback);
            return msgbox;
        }
        /// <summary>
        /// Repeats the steps of Show inline but enables the input field and both buttons;
        /// confirming passes the typed text to the callback, and cancelling passes null.
        /// </summary>
        public static void ShowInputMessage(string inTitle, string inMessage, System.Action<string> inCallback)
        {
			MessageBox msgbox = Cache.Generator();
            if (msgbox == null)
            {
                return;
            }
			CanvasControl.Instance.InitPanelCanvas(msgbox);
            msgbox.transform.SetParent(CanvasControl.Instance.transform, false);
            msgbox.transform.SetAsLastSibling();
            CanvasControl.Instance.ResortingPanel();
            // Reset must run before the fields below are set, since it clears every callback and
            // hides the input and the buttons.
            msgbox.Reset();
            if (msgbox.Title != null)
            {
                msgbox.Title.text = inTitle;
            }
            msgbox.Message.text = inMessage;
            msgbox._inputCallback = inCallback;
            msgbox.Input.gameObject.SetActive(true);
            msgbox.ConfirmButton.SetActive(true);
			msgbox.CancelButton.SetActive(true);
            msgbox.transform.SetAsLastSibling();
            msgbox.OpenPanel();
        }
        
        public Text Title;
        public Text Message;
        public InputField Input;

		public Animator MessageBoxPanelAnimator;
		private static RecycleableCache<MessageBox> _cache;
        private System.Action _messageCallback;
        private System.Action<bool> _confirmCallback;
        private System.Action<string> _inputCallback;
        private System.Action _onCloseCallback;
        public GameObject MessageOKButton;
        public GameObject ConfirmButton;
        public GameObject CancelButton;
        public string ButtonSound;
        public string ButtonBackSound;
        /// <summary>
        /// A recycled box may still hold the previous caller's callbacks and custom button labels,
        /// so these are cleared and localized defaults restored.
        /// </summary>
        private void Reset()
        {
            _messageCallback = null;
            _confirmCallback = null;
            _inputCallback = null;
            _onCloseCallback = null;
            if (ConfirmButton != null)
            {
                Text confirmLabel = ConfirmButton.GetComponentInChildren<Text>();
                if (confirmLabel != null)
                {
                    confirmLabel.text = WelviraLocalization.Localize("BUTTON_OK");
                }
                ConfirmButton.SetActive(false);
            }

            if (MessageOKButton != null)
            {
                MessageOKButton.SetActive(false);
            }

            if (CancelButton != null)
            {
                Text cancelLabel = CancelButton.GetComponentInChildren<Text>();
                if (cancelLabel != null)
                {
                    cancelLabel.text = WelviraLocalization.Localize("BUTTON_CANCEL");
                }
                CancelButton.SetActive(false);
            }
            // Clearing the text stops a recycled input box from handing the previous entry to the
            // next callback.
            Input.text = "";
            Input.gameObject.SetActive(false);
        }

        /// <summary>
        /// After any Show method only one reply callback is set, so one of these fires, with true
        /// for a confirm box or the typed text for an input box; the panel then closes.
        /// </summary>
        public void OnConfirm()
        {
            GameManager.GetFramework<AudioPlayer>().PlayAudio(ButtonSound);
            if (_messageCallback != null)
            {
                _messageCallback();
            }
            if (_confirmCallback != null)
            {
                _confirmCallback(true);
            }
            if (_inputCallback != null)
            {
                _inputCallback(Input.text);
            }
            ClosePanel();
        }

        /// <summary>
        /// Mirrors OnConfirm, with false for confirm boxes and null for input boxes; a plain
        /// message box gets the same callback either way.
        /// </summary>
        public void OnCancel()
        {
            GameManager.GetFramework<AudioPlayer>().PlayAudio(ButtonBackSound);
            if (_messageCallback != null)
            {
                _messageCallback();
            }
            if (_confirmCallback != null)
            {
                _confirmCallback(false);
            }
            if (_inputCallback != null)
            {
                _inputCallback(null);
            }
            ClosePanel();
        }

        public MessageBox Show(string inTitle,string inMessage,System.Action inCallback)
        {
            CanvasControl.Instance.InitPanelCanvas(this);
            // worldPositionStays false keeps the prefab's local layout under the canvas, and as
            // the last sibling the box draws over earlier siblings.
            transform.SetParent(CanvasControl.Instance.transform, false);
            transform.SetAsLastSibling();
            CanvasControl.Instance.ResortingPanel();
            Reset();
            UICommon.SetLabel(Title, inTitle);
            UICommon.SetLabel(Message, inMessage);
            _messageCallback = inCallback;
            MessageOKButton.SetActive(true);
            OpenPanel();
            return this;
        }

        public MessageBox ShowConfirm(string inTitle, string inMessage, System.Action<bool> inCallback)
        {
            CanvasControl.Instance.InitPanelCanvas(this);
            transform.SetParent(CanvasControl.Instance.transform, false);
            transform.SetAsLastSibling();
            CanvasControl.Instance.ResortingPanel();
            Reset();
            UICommon.SetLabel(Title, inTitle);
            UICommon.SetLabel(Message, inMessage);
            _confirmCallback = inCallback;
            ConfirmButton.SetActive(true);
            CancelButton.SetActive(true);
            transform.SetAsLastSibling();
            OpenPanel();
            return this;
        }

        public MessageBox ShowConfirm(string inTitle, string inMessage,string inConfirmText,string inCancelText, System.Action<bool> inCallback)
        {
            CanvasControl.Instance.InitPanelCanvas(this);
            transform.SetParent(CanvasControl.Instance.transform, false);
            transform.SetAsLastSibling();
            CanvasControl.Instance.ResortingPanel();
            Reset();
            UICommon.SetLabel(Title, inTitle);
            UICommon.SetLabel(Message, inMessage);
            _confirmCallback = inCallback;
            ConfirmButton.SetActive(true);
            CancelButton.SetActive(true);
            // An empty string keeps the localized default label that Reset set; any other text
            // replaces it.
            if (inConfirmText != "")
            {
                Text confirmLabel = ConfirmButton.GetComponentInChildren<Text>();
                if (confirmLabel != null)
                {
                    confirmLabel.text = inConfirmText;
                }
            }
            if (inCancelText != "")
            {
                Text cancelLabel = CancelButton.GetComponentInChildren<Text>();
                if (cancelLabel != null)
                {
                    cancelLabel.text = inCancelText;
                }
            }
            transform.SetAsLastSibling();
            OpenPanel();
            return this;
        }

        /// <summary>
        /// Reset clears this, so it has to be set after the Show call; AfterClose runs it.
        /// </summary>
        public void SetOnCloseCallback(System.Action inCallback)
        {
            _onCloseCallback = inCallback;
        }

        #region Overried IBaseUiPanel
        /// <summary>
        /// Opening runs as a coroutine, so AfterOpen and its event come 0.3 seconds after the call
        /// rather than at once.
        /// </summary>
        public override void OpenPanel()
        {
            StartCoroutine(ProcessOpenPanel());
        }
        public override void AfterClose()
        {
            if (_onCloseCallback != null)
            {
                _onCloseCallback();
            }
        }
        public override void AfterOpen()
        {
			GameManager.Instance.SendMessage (EventMessageBoxShow);
        }

		private IEnumerator ProcessOpenPanel()
		{
			if(MessageBoxPanelAnimator!=null)
			{
				MessageBoxPanelAnimator.Play("Open");
			}
			// The wait is fixed at 0.3 seconds whether or not an Animator played, unlike closing,
			// which waits for the animation to end.
			yield return new WaitForSeconds(0.3f);
			AfterOpen();
		}

        public override void ClosePanel()
        {
            StartCoroutine(ProcessClosePanel());
        }
		/// <summary>
		/// With an Animator, the close finishes only after the Close animation ends; without one,
		/// it finishes at once. Either way OnPanelClosed runs before Cache.Recycle takes the box
		/// back for reuse.
		/// </summary>
		private IEnumerator ProcessClosePanel()
		{
			if(MessageBoxPanelAnimator!=null)
			{
				MessageBoxPanelAnimator.Play("Close");
				yield return AnimatorHelper.WaitAnimationEnd(MessageBoxPanelAnimator);      
				OnPanelClosed();
				Cache.Recycle (this);

			}
			else
			{
				OnPanelClosed();
				Cache.Recycle (this);
			}


		}
        #endregion
    }
}
