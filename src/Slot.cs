/*
 * One cell of the board. It holds a grid position, a board-local display position and at most one
 * Block, and its Block setter keeps the block's back-reference and on-screen position in step.
 * BoardManager moves blocks between slots only by assigning Block, and KillBlock fades a block out
 * before destroying it.
 */
using SyreVik.Util;
using UnityEngine;

public class Slot : MonoBehaviour
{
    public ParticleSystem SpawnParticle;
    public ParticleSystem DestroyParticle;

    private bool mSpecial;
    private Block mBlock;


    public int X { get; private set; }
    public int Y { get; private set; }
    public Vector3 Pos { get; private set; }

    public bool Special
    {
        get { return mSpecial; }
        set { mSpecial = value; }
    }

    public Block Block
    {
        get { return mBlock; }
        // Assigning a block moves it here and points it back at this slot; assigning null unlinks
        // the block held before.
        set { 
            if (value != null) {
                value.MoveTo (Pos);
                value.Slot = this;
            } else if(mBlock != null) {
                mBlock.Slot = null;
            }
            mBlock = value;
        }
    }

    public void SetPosition(int x, int y)
    {
        float _x, _y;
        float offset = 0.5f;
        // Cells are centred on the origin: x from 0 to 3 gives (x - 1.5) × 130, so -195 to 195.
        _x = (x - 2 + offset) * BoardManager.DISTANCE_X;
        _y = (y - 2 + offset) * BoardManager.DISTANCE_Y;
        X = x;
        Y = y;
        Pos = new Vector3 (_x, _y, 1f);
        transform.localPosition = Pos;
        transform.localScale = Vector3.one;
    }

    public bool IsEmpty()
    {
        return Block == null;
    }

    public void Clear()
    {
        if (Block != null) {
            GameObject.Destroy (Block.gameObject);
        }
        Block = null;
        Special = false;
    }

    public void PlayNewBlockEffect()
    {
        SpawnParticle.Play ();
    }

    /// <summary>
    /// Fades the block over one second, then destroys that block unless it is gone already; the
    /// slot keeps its Block reference during the fade.
    /// </summary>
    public void KillBlock()
    {
        Block block = Block;
        DestroyParticle.Play();
        TweenAlphaUgui tween = TweenAlphaUgui.Begin (block.gameObject, 1.0f, 0f);
        tween.from = 1.0f;
        tween.UguiImage = block.BlockImage;
        AlarmTimer.GetTimer (this.gameObject).StartTimer (1.0f, delegate {
            if (block != null) {
                GameObject.Destroy(block.gameObject);
            }
        });
    }
}
