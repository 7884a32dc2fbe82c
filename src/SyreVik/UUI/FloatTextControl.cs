using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
    /// <summary>
    /// Floats its Text by Param.Velocity and fades it out over Param.Duration, then destroys it and
    /// calls OnFinishedCB.
    /// </summary>
    public class FloatTextControl : MonoBehaviour
    {
        public System.Action OnFinishedCB;

        public FloatTextParam Param;

        private float mTime;

        void Update()
        {
            mTime += Time.deltaTime;
            transform.localPosition += Param.Velocity * Time.deltaTime;
            if (Param.FadeOut)
            {
                Text text = GetComponent<Text>();
                Color color = text.color;
                color.a = Mathf.Clamp01(1f - mTime / Param.Duration);
                text.color = color;
            }
            if (mTime >= Param.Duration)
            {
                Destroy(gameObject);
                if (OnFinishedCB != null)
                {
                    OnFinishedCB();
                }
            }
        }
    }
}
