using System.Collections;
using UnityEngine;

namespace SyreVik.Util
{
    public static class AnimatorHelper
    {
        /// <summary>
        /// Coroutine that ends once the animator's current state on layer 0 has played through, or
        /// the animator is gone. It waits one frame first so a state just started with Play applies.
        /// </summary>
        public static IEnumerator WaitAnimationEnd(Animator animator)
        {
            yield return null;
            while (animator != null && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }
        }
    }
}
