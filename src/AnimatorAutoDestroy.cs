/*
 * Plays an optional Animator state once at Start. When Enable is set, it waits on
 * AnimatorHelper.WaitAnimationEnd and then destroys the whole GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SyreVik.Util;

public class AnimatorAutoDestroy : MonoBehaviour
{
    public bool Enable = false;
    public bool UseStateName = false;

    public string StateName;

    private Animator _animator;

    void Awake()
    {
        _animator = gameObject.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        // Unlike the deactivating variant, this runs from Start, so it happens only on the first
        // enable of the object.
        if (_animator == null)
        {
            return;
        }

        if (UseStateName && !string.IsNullOrEmpty(StateName))
        {
            _animator.Play(StateName);
        }

        if (Enable)
        {
            StartCoroutine(ProcessWaitAnimatorFinished());
        }
    }

    IEnumerator ProcessWaitAnimatorFinished()
    {
        if (_animator == null)
        {
            yield break;
        }

        yield return StartCoroutine(AnimatorHelper.WaitAnimationEnd(_animator));

        Destroy(this.gameObject);
    }
}
