using UnityEngine;

namespace SyreVik.CrossPromotion
{
    /// <summary>
    /// The ad board's close button; a tap calls OnCloseTappedCB.
    /// </summary>
    public class AdCloseButton : MonoBehaviour
    {
        public System.Action OnCloseTappedCB;

        public void Init(Camera cam, string layerName)
        {
            gameObject.layer = LayerMask.NameToLayer(layerName);
            AdTouch.Setup(gameObject, cam);
        }

        void OnTapped()
        {
            if (OnCloseTappedCB != null)
            {
                OnCloseTappedCB();
            }
        }
    }
}
