using UnityEngine;

namespace SyreVik.UUI
{
    /// <summary>
    /// Base of every UI panel: OpenPanel shows it, then OnShow and AfterOpen; ClosePanel hides it,
    /// then OnHide and AfterClose.
    /// </summary>
    public class BaseUiPanel : MonoBehaviour
    {
        public virtual void OnShow() { }

        public virtual void OnHide() { }

        public virtual void AfterOpen() { }

        public virtual void AfterClose() { }

        public virtual void OpenPanel()
        {
            gameObject.SetActive(true);
            OnShow();
            AfterOpen();
        }

        public virtual void ClosePanel()
        {
            OnPanelClosed();
        }

        protected void OnPanelClosed()
        {
            gameObject.SetActive(false);
            OnHide();
            AfterClose();
        }
    }
}
