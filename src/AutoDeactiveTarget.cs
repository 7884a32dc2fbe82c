/*
 * Deactivates its GameObject at the end of the current frame when DeactiveSelf is called, using a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDeactiveTarget : MonoBehaviour
{
    public void DeactiveSelf()
    {
        StartCoroutine(ProcessDeactive());
    }

    IEnumerator ProcessDeactive()
    {
        yield return new WaitForEndOfFrame();

        gameObject.SetActive(false);
    }
}
