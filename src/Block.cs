using SyreVik.Framework;
using SyreVik.UUI;
using SyreVik.Util.Animation;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cat tile on the board; its value picks the "cat_" sprite of BoardSpriteCollection.
/// </summary>
public class Block : MonoBehaviour
{
    public Image BlockImage;

    /// <summary>
    /// The slot that holds this block, kept by Slot.Block.
    /// </summary>
    public Slot Slot;

    /// <summary>
    /// Set once the block has merged in the current move, so it cannot merge again before the move ends.
    /// </summary>
    public bool Lock;

    private int mValue;

    public int Value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            BlockImage.SetSprite("BoardSpriteCollection", "cat_" + mValue);
        }
    }

    public void MoveTo(Vector3 pos)
    {
        TweenPosition.Begin(gameObject, 0.07f, pos);
    }

    /// <summary>
    /// Slides into the block that absorbs it, then destroys itself.
    /// </summary>
    public void Absorbed(Vector3 pos)
    {
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.07f, pos);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnAbsorbedEnd";
    }

    /// <summary>
    /// Doubles the value, locks the block for the rest of the move and adds the new value to the score.
    /// </summary>
    public void Upgrade()
    {
        Value *= 2;
        Lock = true;
        GameManager.Instance.SendMessage(GameEvent.ADD_SCORE, Value);
    }

    private void OnAbsorbedEnd()
    {
        Destroy(gameObject);
    }
}
