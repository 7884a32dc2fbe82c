/*
 * When enabled with a target set, this hides itself at once and has the target hide itself at the
 * end of the frame.
 */
using UnityEngine;

public class AutoDeactive : MonoBehaviour
{
    public AutoDeactiveTarget DeactiveTarget;

    void OnEnable()
    {
        if (DeactiveTarget != null)
        {
            gameObject.SetActive(false);
            DeactiveTarget.DeactiveSelf();
        }
    }
}
