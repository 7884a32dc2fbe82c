/*
 * On each left mouse press, point-tests the cursor with a 2D raycast and, if the hit collider is
 * this object's Collider2D, sends the configured message to a target, passing this component.
 */
using UnityEngine;

namespace SyreVik.Util
{
    public class TouchDetector2d : MonoBehaviour
    {
        public Camera TargetCamera;

        public GameObject SendMessageTarget;

        public string SendMessageOnMouseDownMethodName = "";

        // Update is called once per frame
        private void Update() {
            if (Input.GetMouseButtonDown(0)) {
                if (TargetCamera == null) {
                    TargetCamera = Camera.main;
                }
                var mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // A zero direction turns the raycast into a point test at the cursor.
                var hit = Physics2D.Raycast(TargetCamera.ScreenToWorldPoint(mousePos), Vector2.zero);
                if (hit && hit.collider == gameObject.GetComponent<Collider2D>()) {
                    DoSendMessage(SendMessageOnMouseDownMethodName);
                }
            }
        }

        private void DoSendMessage(string methodName) {
            if (SendMessageTarget != null && methodName.Length > 0) {
                // RequireReceiver makes Unity log an error if no component on the target has the
                // method.
                SendMessageTarget.SendMessage (methodName, this, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
