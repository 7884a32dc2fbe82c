using UnityEngine;

namespace SyreVik.Util
{
    /// <summary>
    /// Polls the mouse/touch in screen pixels and tracks where the current press started and is now.
    /// </summary>
    public class TouchDetector
    {
        public enum TouchState
        {
            NONE,
            PRESS,
            HOLD,
            RELEASE
        }

        public class TouchInfo
        {
            public Vector3 StartPos;
            /// <summary>
            /// Vector3.zero whenever the button is not down.
            /// </summary>
            public Vector3 CurrentPos;
        }

        private Camera mCamera;
        private int mLayerMask;
        private TouchInfo mInfo = new TouchInfo();

        public TouchState CurrentState { get; private set; }

        public TouchDetector(Camera camera, string layerName)
        {
            mCamera = camera;
            mLayerMask = LayerMask.GetMask(layerName);
        }

        /// <summary>
        /// Reads this frame's input; obj is the collider on the detector's layer under the point
        /// while pressed, else null.
        /// </summary>
        public TouchInfo TouchTest(out Vector3 pos, out GameObject obj)
        {
            pos = Input.mousePosition;
            obj = null;

            if (Input.GetMouseButtonDown(0))
            {
                CurrentState = TouchState.PRESS;
                mInfo.StartPos = pos;
                mInfo.CurrentPos = pos;
            }
            else if (Input.GetMouseButton(0))
            {
                CurrentState = TouchState.HOLD;
                mInfo.CurrentPos = pos;
            }
            else
            {
                CurrentState = Input.GetMouseButtonUp(0) ? TouchState.RELEASE : TouchState.NONE;
                mInfo.CurrentPos = Vector3.zero;
            }

            if (CurrentState == TouchState.PRESS || CurrentState == TouchState.HOLD)
            {
                RaycastHit2D hit = Physics2D.Raycast(mCamera.ScreenToWorldPoint(pos), Vector2.zero, Mathf.Infinity, mLayerMask);
                if (hit.collider != null)
                {
                    obj = hit.collider.gameObject;
                }
            }

            return mInfo;
        }
    }
}
