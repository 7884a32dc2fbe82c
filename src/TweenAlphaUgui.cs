/*
 * Tweens the alpha of a UI Image from one value to another, keeping its RGB color and doing
 * nothing when no Image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.Util.Animation;

public class TweenAlphaUgui : UITweener
{
    public float from = 1f;

    public float to = 1f;

    public Image UguiImage;

    private Transform mTrans;

    public float alpha
    {
        get
        {
            if(UguiImage != null)
            {
                return UguiImage.color.a;
            }
            return 0f;
        }
        set
        {
            if(UguiImage != null)
            {
                Color color = UguiImage.color;
                color.a = value;
                UguiImage.color = color;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps factor to 0..1. For example, from 1, to 0 and factor 0.25 give an
        // alpha of 0.75.
        alpha = Mathf.Lerp(from, to, factor);
    }

    static public TweenAlphaUgui Begin(GameObject go, float duration, float alpha)
    {
        TweenAlphaUgui comp = UITweener.Begin<TweenAlphaUgui>(go, duration);
        comp.UguiImage = go.GetComponent<Image>();
        // Starting from the current alpha lets a fade continue from wherever the image is. Without
        // an Image, this reads 0.
        comp.from = comp.alpha;
        comp.to = alpha;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }
}
