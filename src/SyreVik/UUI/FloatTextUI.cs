/*
 * Spawns floating text: each ShowText call clones the DefaultText template, attaches a
 * FloatTextControl that carries the finished callback and a FloatTextParam built from Param, and
 * places the clone beside this object. The overloads take any missing text or color from
 * DefaultText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
	public class FloatTextUI : MonoBehaviour {

		public Text DefaultText;
        public FloatTextParam Param = new FloatTextParam();

		void Start () {
			
		}

        #region Interface
        public void ShowText(System.Action inFinishedCB = null)
        {
            ShowText(DefaultText.text,DefaultText.color, inFinishedCB);
        }
        public void ShowText(string inText, System.Action inFinishedCB = null)
        {
            ShowText(inText, DefaultText.color, inFinishedCB);
        }
        public void ShowText(Color inColor, System.Action inFinishedCB = null)
        {
            ShowText(DefaultText.text, inColor, inFinishedCB);
        }
        
        public void ShowText(string inText,Color inColor, System.Action inFinishedCB = null)
        {
            Text clone = GameObject.Instantiate<Text>(DefaultText);

            FloatTextControl ftc = clone.gameObject.AddComponent<FloatTextControl>();
            ftc.OnFinishedCB = inFinishedCB;
            ftc.Param      = new FloatTextParam( Param);
            // SetParent keeps the world transform here, so the local position and scale are set
            // again afterwards to match the template.
            clone.transform.SetParent(this.transform.parent);
            clone.transform.localPosition = DefaultText.transform.localPosition;
            clone.transform.localScale = new Vector3(1,1,1);
            clone.text = inText;
            clone.color = inColor;
            clone.gameObject.SetActive(true);
        }
        #endregion
    }
}
