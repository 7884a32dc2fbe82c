/*
 * Plays an optional Animator state each time the object is enabled. When Enable is set, it waits
 * on AnimatorHelper.WaitAnimationEnd and then deactivates the object, so every later activation
 * replays the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SyreVik.Util;

public class AnimatorAutoDeactive : MonoBehaviour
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
    { }

    /// <summary>
    /// Runs on every activation. Without an Animator, nothing is played or waited on.
    /// </summary>
    void OnEnable()
    {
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

        this.gameObject.SetActive(false);
    }
}
