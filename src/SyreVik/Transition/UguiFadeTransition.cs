using System;
using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.Transition
{
    /// <summary>
    /// Fades the full-screen Image on this object: Enter fades it out to show the scene, Exit fades
    /// it in to cover the scene; each then calls back.
    /// </summary>
    public class UguiFadeTransition : MonoBehaviour
    {
        public float Duration = 0.5f;

        private Action mCallback;

        public void Enter(Action callback)
        {
            Fade(1f, 0f, callback);
        }

        public void Exit(Action callback)
        {
            Fade(0f, 1f, callback);
        }

        private void Fade(float from, float to, Action callback)
        {
            mCallback = callback;
            TweenAlphaUgui tween = TweenAlphaUgui.Begin(gameObject, Duration, to);
            tween.from = from;
            tween.alpha = from;
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = "OnFadeFinished";
        }

        private void OnFadeFinished()
        {
            mCallback();
        }
    }
}
