using System;
using SyreVik.Util;
using UnityEngine;

namespace SyreVik.CrossPromotion
{
    /// <summary>
    /// What the cross-promotion service says about one promoted app.
    /// </summary>
    [Serializable]
    public class AdData
    {
        public string BundleName;
        public int Order;
    }

    /// <summary>
    /// One promoted app on the ad board; a tap while playing opens its store page.
    /// </summary>
    public class AdItem : MonoBehaviour
    {
        public AdData Data;

        private TouchDetector2d mDetector;

        /// <summary>
        /// Moves the item onto the ad layer and sets up its tap detection (off until Play).
        /// </summary>
        public void Init(Camera cam, string layerName)
        {
            gameObject.layer = LayerMask.NameToLayer(layerName);
            mDetector = AdTouch.Setup(gameObject, cam);
            mDetector.enabled = false;
        }

        public void Play()
        {
            mDetector.enabled = true;
        }

        public void Stop()
        {
            mDetector.enabled = false;
        }

        void OnTapped()
        {
            OpenUrlHelper.OpenAppPage("", Data.BundleName);
        }
    }

    /// <summary>
    /// Sets up the TouchDetector2d that sends "OnTapped" to its own object.
    /// </summary>
    internal static class AdTouch
    {
        public static TouchDetector2d Setup(GameObject go, Camera cam)
        {
            TouchDetector2d detector = go.GetComponent<TouchDetector2d>();
            if (detector == null)
            {
                detector = go.AddComponent<TouchDetector2d>();
            }
            detector.TargetCamera = cam;
            detector.SendMessageTarget = go;
            detector.SendMessageOnMouseDownMethodName = "OnTapped";
            return detector;
        }
    }
}
