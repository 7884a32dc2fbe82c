using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
    public class IncreaseNumberUI : MonoBehaviour
    {
        public Text NumberText;
        public int Value;
        public int CurrentValue;
        public float TotalSecond;
        public float MinStepValue;
        private float stepValue;
        /// <summary>
        /// The part of a step below 1 that CurrentValue has not shown yet, kept for the next frame.
        /// </summary>
        private float stepRemainder;
        private bool increaseMode = false;
        private System.Action callback;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (!increaseMode)
                return;

            // The callback fires once, on the frame the target is reached, and is then dropped.
            increaseMode = !ProcessIncrease();
            if (!increaseMode && callback != null)
            {
                callback.Invoke();
                callback = null;
            }
        }
        public void SetValue(int inValue)
        {
            Value = inValue;
            CurrentValue = inValue;

            NumberText.text = CurrentValue.ToString();
        }
        public void AddValue(int inAddValue,System.Action  inCallback)
        {
            Value += inAddValue;
            // Speed in units per second, so the change takes about TotalSecond; e.g. adding 300
            // with TotalSecond 2 gives 150 per second.
            stepValue = Mathf.Abs(Value - CurrentValue) / TotalSecond;
            // MinStepValue sets a floor, so small changes still finish in reasonable time.
            stepValue = Mathf.Max(stepValue, MinStepValue);
            increaseMode = true;
            // A new AddValue replaces a pending callback without invoking it.
            callback = inCallback;
        }
        private bool ProcessIncrease()
        {
            // The cast truncates; the cut-off part carries over, so steps below 1 a frame add up.
            float next = Mathf.MoveTowards(CurrentValue + stepRemainder, Value, stepValue * Time.deltaTime);
            CurrentValue = (int)next;
            stepRemainder = next - CurrentValue;
            NumberText.text = CurrentValue.ToString();
            return CurrentValue == Value;
        }
    }
}
