/*
 * Shows a value against a maximum by narrowing the Mask to the filled fraction of the Bar's width,
 * optionally recoloring the Bar by thresholds and writing the numbers into ProgressText. Setting
 * Value or MaxValue, or calling any SetProgress overload, redraws through the two-int SetProgress.
 * Start draws once with the stored values, but only if nothing has drawn yet.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
    public class ProgressBarUI : MonoBehaviour
    {
        public Image Background;
        public Image Mask;
        public Image Bar;
        public Text ProgressText;
        public bool AllowOverMaxValue;
        public bool UsingColorHint = true;
        public Color HealthyColor = new Color(0, 255, 0);
        public Color NormalColor = new Color(0, 255, 255);
        public Color DyingColor = new Color(255, 0, 0);
        public string ProgressFormat = "{0}/{1}";

        private float _defaultWidth;
        private bool _initialized;
        private bool _showProgressText;
        private int _maxValue;
        private int _value;

        #region Properties
        /// <summary>
        /// Reports false when there is no ProgressText; setting it then does nothing.
        /// </summary>
        public bool ShowProgeressText
        {
            get { return ProgressText != null && ProgressText.gameObject.activeSelf; }
            set
            {
                if (ProgressText == null)
                {
                    return;
                }
                ProgressText.gameObject.SetActive(value);
            }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                SetProgress(_value, _maxValue);
            }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                SetProgress(_value, _maxValue);
            }
        }
        #endregion
        void Awake()
        {
            _defaultWidth = Bar.rectTransform.GetWidth();
        }

        // Use this for initialization
        void Start()
        {
            if (!_initialized)
            {
                SetProgress(_value, _maxValue);
            }
        }

        /// <summary>
        /// The casts truncate, so 2.9 of 10.9 draws as 2/10.
        /// </summary>
        public void SetProgress(float inValue,float inMaxValue)
        {
            SetProgress((int)inValue, (int)inMaxValue);
        }

        public void SetProgress(int inValue)
        {
            SetProgress(inValue, _maxValue);
        }

        public void SetProgress(int inValue, int inMaxValue)
        {
            // The Bar's width is read again on each call, so a Bar resized since Awake still sets
            // the full width.
            _defaultWidth = Bar.rectTransform.GetWidth();
            _initialized = true;
            _maxValue = inMaxValue;
            // Unless over-max values are allowed, the value is clamped to 0..max, so 12 of 10
            // shows 10/10. If they are allowed, 12 of 10 still draws a full bar because of the Min
            // below, but the text reads 12/10.
            _value = (!AllowOverMaxValue) ? Mathf.Clamp(inValue, 0, _maxValue) : inValue;
            if (UsingColorHint)
            {
                UseColorHint(inValue, inMaxValue);
            }
            // A zero maximum empties the mask and returns before the text is written, so
            // ProgressText keeps its last value.
            if (_maxValue == 0)
            {
                Mask.rectTransform.SetWidth(0);
                return;
            }
            float newWidth = Mathf.Min(1.0f,(float) _value / _maxValue ) * _defaultWidth;
            
            Mask.rectTransform.SetWidth(newWidth);
            ProgressText.text = string.Format(ProgressFormat, _value, MaxValue);
        }
        private void UseColorHint(int inValue, int inMaxValue)
        {
            // The unclamped input is used: 70% or more gives HealthyColor, 50% or more gives
            // NormalColor, and anything lower gives DyingColor. For example, 6 of 10 is 0.6, which
            // gives NormalColor.
            float percent = ((float)inValue) / inMaxValue;
            if (percent >= 0.7f)
            {
                Bar.color = HealthyColor;
            }
            else if (percent >= 0.5f)
            {
                Bar.color = NormalColor;
            }
            else
            {
                Bar.color = DyingColor;
            }
        }
    }
}
