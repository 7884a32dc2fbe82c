/*
 * Runs a 4×4 sliding-tile merge game. Init builds the slot grid under the Board object, NewBoard
 * clears it and spawns two blocks, and Update turns a swipe into one of four Move methods. Each
 * move walks every occupied slot through CheckSlot, which slides or merges blocks and sets mMoved
 * and mHasUpgrade. OnMoveDone then, 0.07 s later, plays sounds, spawns a block, unlocks all blocks
 * and checks for a full board. CheckDeadBoard ends the game or offers one continue, which removes
 * the three lowest blocks; mMaxValue feeds both spawn odds and the celebration panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyreVik.Analysis;
using SyreVik.Framework;
using SyreVik.UI;
using SyreVik.UUI;
using SyreVik.Util;
using UnityEngine;

public class BoardManager : GameFramework
{
    /// <summary>
    /// Slot spacing in board-local units. Slot.SetPosition centres the grid, so columns sit at
    /// -195, -65, 65 and 195, and rows at -240, -80, 80 and 240.
    /// </summary>
    public const float DISTANCE_X = 130f;

    public const float DISTANCE_Y = 160f;

    public const int WIDTH = 4;

    public const int HEIGHT = 4;

    /// <summary>
    /// The first tile value that triggers a celebration panel.
    /// </summary>
    public const int LOWER_BINGO_NUMBER = 512;

    /// <summary>
    /// Blocks at or above this value never merge in CheckSlot.
    /// </summary>
    private const int MAX_VALUE = 8192;

    /// <summary>
    /// Minimum distance between the touch's StartPos and CurrentPos before Update treats the drag
    /// as a move.
    /// </summary>
    private const float MOVE_DISTANCE_CHECK = 50f;

    /// <summary>
    /// Highest value on the board this game. It starts at 2, only grows, and selects the spawn-odds
    /// row in NewBlockListLoader.
    /// </summary>
    private int mMaxValue = 2;

    /// <summary>
    /// Highest value that has already shown the bingo panel. It is raised only once mMaxValue
    /// reaches LOWER_BINGO_NUMBER, so each new record from 512 up shows the panel once.
    /// </summary>
    private int mBingoValue = 2;

    private GameObject mBlockTemplate;

    private Transform mAnchor;

    private Slot[,] mSlots;

    private List<Block> mBlocks;

    /// <summary>
    /// Set by CheckSlot when any block slid or merged during the current move; OnMoveDone does its
    /// follow-up only when this is true.
    /// </summary>
    private bool mMoved;

    /// <summary>
    /// Stops further moves after one swipe fires, until the touch is released.
    /// </summary>
    private bool mTouchLock;

    /// <summary>
    /// While true, Update ignores input. Init and Pause set it; NewBoard clears it, and so does
    /// Resume after 0.5 s.
    /// </summary>
    private bool mBoardLock;

    /// <summary>
    /// True when the latest move merged at least one pair.
    /// </summary>
    private bool mHasUpgrade;

    /// <summary>
    /// Count of consecutive merging moves, capped at 11, that picks the merge sound.
    /// </summary>
    private int mUpgradeLv;

    private TouchDetector mTouchDetector;

    private Transform _board;

    /// <summary>
    /// Set once a continue is taken, so the continue panel is offered at most once per game.
    /// </summary>
    private bool _isContinue;

    /// <summary>
    /// Number of moves this game after which all 16 slots were filled; only the first of these
    /// requests an interstitial.
    /// </summary>
    private int _fullBlockTimes;

    public int BestNumber
    {
        get
        {
            return mMaxValue;
        }
    }

    public int BingoNumber
    {
        get
        {
            return mBingoValue;
        }
    }

    private void Awake()
    {
        mBlocks = new List<Block> ();
    }

    /// <summary>
    /// Must run before NewBoard. It loads the block prefab as an inactive template that NewBlock
    /// clones, and creates one Slot per cell. The board stays locked until Resume's 0.5 s delay
    /// ends.
    /// </summary>
    public void Init()
    {
        mHasUpgrade = false;
        mBlockTemplate = Instantiate (Resources.Load ("Prefabs/UI/Game/CatBlock")) as GameObject;
        mBlockTemplate.SetActive (false);
        _board = GameObject.Find ("Board").transform;
        mSlots = new Slot[WIDTH, HEIGHT];

        for (int i = 0; i < WIDTH; i++) {
            for (int j = 0; j < HEIGHT; j++) {
                Slot slot = (Instantiate (Resources.Load ("Prefabs/UI/Game/Slot")) as GameObject).GetComponent<Slot> ();
                slot.transform.SetParent(_board);
                slot.SetPosition (i, j);
                mSlots [i, j] = slot;
            }
        }

        mBoardLock = true;
        Resume();
    }

    /// <summary>
    /// Resets to a fresh game: restarts the music, resets the record values, clears every slot,
    /// spawns two blocks and unlocks input. The TouchDetector is created here, so Update must not
    /// run unlocked before the first NewBoard.
    /// </summary>
    public void NewBoard()
    {
        _isContinue = false;
        _fullBlockTimes = 0;
        GameManager.GetFramework<AudioPlayer> ().StopMusic ();
        GameManager.GetFramework<AudioPlayer> ().SetMusicVolume (0.4f);
        GameManager.GetFramework<AudioPlayer> ().PlayMusic ("game_bgm", true);

        mMaxValue = 2;
        mBingoValue = 2;
        mTouchDetector = new TouchDetector (Camera.main, "tk2d");
        foreach (Slot slot in mSlots) {
            slot.Clear ();
        }
        mBlocks.Clear ();
        NewBlock ();
        NewBlock ();

        mBoardLock = false;
        GameManager.Instance.SendMessage (GameEvent.NEW_GAME);
    }

    /// <summary>
    /// Picks a random empty slot, clones the template there with a value drawn for the current
    /// mMaxValue, and links it to the slot and to mBlocks. With no empty slot it returns null and
    /// runs the dead-board check instead.
    /// </summary>
    private Block NewBlock()
    {
        List<Slot> availableSlots = new List<Slot>();
        foreach (Slot current in this.mSlots)
        {
            if (current.IsEmpty())
            {
                availableSlots.Add (current);
            }
        }

        if (availableSlots.Count == 0) {
            CheckDeadBoard();
            return null;
        }

        int slotIndex = UnityEngine.Random.Range (0, availableSlots.Count);
        Slot slot = availableSlots [slotIndex];
        slot.PlayNewBlockEffect ();

        GameObject blockObject = Instantiate (mBlockTemplate);
        blockObject.SetActive (true);
        blockObject.transform.SetParent (this._board);
        Block block = blockObject.GetComponent<Block> ();
        block.transform.localPosition = slot.Pos;
        block.Value = NewBlockListLoader.GetNewBlockValue (mMaxValue);
        // The Slot.Block setter moves the block to the slot and sets block.Slot, which
        // CheckDeadBoard, KillBlock and BlowUpBlock read.
        slot.Block = block;
        mBlocks.Add (block);
        return  block;
    }

    /// <summary>
    /// A board counts as dead when no block has an orthogonal neighbour of equal value; the first
    /// equal pair found stops the scan.
    /// </summary>
    private void CheckDeadBoard()
    {
        Debug.Log ("CheckDeadBoard");
        bool dead = true;
        foreach (Block block in mBlocks) {
            Slot left = block.Slot.X > 0 ? mSlots[block.Slot.X-1, block.Slot.Y] : null;
            if (left != null && left.Block != null && left.Block.Value == block.Value) {
                dead = false;
                break;
            }
            Slot right = block.Slot.X < (WIDTH - 1) ? mSlots[block.Slot.X+1, block.Slot.Y] : null;
            if (right != null && right.Block != null && right.Block.Value == block.Value) {
                dead = false;
                break;
            }
            Slot up = block.Slot.Y < (HEIGHT - 1) ? mSlots[block.Slot.X, block.Slot.Y+1] : null;
            if (up != null && up.Block != null && up.Block.Value == block.Value) {
                dead = false;
                break;
            }
            Slot down = block.Slot.Y > 0 ? mSlots[block.Slot.X, block.Slot.Y-1] : null;
            if (down != null && down.Block != null && down.Block.Value == block.Value) {
                dead = false;
                break;
            }
        }

        if (dead) {
            Debug.Log("BoardManager Show Panel out of move");
            // The continue offer needs an unused continue and a ready rewarded video; otherwise
            // the game ends straight away.
            if (!this._isContinue && Meow2048.Plugins.PlatformPlugins.IsReawrdedVideoReady()) {
                CanvasControl.Instance.ShowPanel<ContinuePanel>(ContinuePanel.Name);
            } else {
                ShowResult();
            }
        }

    }

    /// <summary>
    /// Called when the player accepts the continue. The flag is set before the coroutine starts, so
    /// a later dead board goes straight to the result.
    /// </summary>
    public void DoContinue()
    {
        this._isContinue = true;
        StartCoroutine (ProcessContinue ());
    }

    public void OnContinueCancel()
    {
        ShowResult ();
    }

    private void ShowResult()
    {
        CanvasControl.Instance.ShowPanel<ResultPanel> (ResultPanel.Name);
        GameManager.Instance.SendMessage (GameEvent.END_GAME);
    }

    /// <summary>
    /// Removes up to three lowest-valued blocks, taking each from index 0 of mBlocks before its
    /// slot fades it. For example, values 2, 2, 4, 8 lose 2, 2 and 4. The music restarts two
    /// seconds later.
    /// </summary>
    private IEnumerator ProcessContinue()
    {
        // Sort blocks by value, then kill small block first
        mBlocks.Sort(delegate(Block x, Block y) { return x.Value.CompareTo(y.Value); });
        
        GameManager.GetFramework<AudioPlayer> ().PlayAudio ("killblock");
        for (int i = 0; i < 3; i++) {
            if (mBlocks.Count > 0) {
                Block block = mBlocks [0];
                mBlocks.Remove (block);
                block.Slot.KillBlock ();
            }
        }

        yield return new WaitForSeconds (2f);
        GameManager.GetFramework<AudioPlayer> ().StopMusic ();
        GameManager.GetFramework<AudioPlayer> ().SetMusicVolume (0.4f);
        GameManager.GetFramework<AudioPlayer> ().PlayMusic ("game_bgm", true);
    }

    private void PrintAllBlocksValue()
    {
        for (int i = 0; i < mBlocks.Count; i++) {
            Block block = mBlocks [i];
            Debug.Log (string.Format("[{0},{1}] value:{2}", block.Slot.X, block.Slot.Y, block.Value));
        }
    }

    /// <summary>
    /// Each Move method scans cells starting from the edge the blocks move toward, so nearer blocks
    /// settle first and later ones stop against them. Up is +Y, so MoveUp scans Y from 3 down and
    /// MoveDown scans from 0 up.
    /// </summary>
    public void MoveLeft()
    {
        mMoved = false;
        for (int i = 0; i < HEIGHT; i++) {
            for (int j = 0; j < WIDTH; j++) {
                if(!mSlots[j, i].IsEmpty())
                    CheckSlot(mSlots[j, i], NextSlotLeft);
            }
        }
        OnMoveDone ();
    }

    public void MoveRight()
    {
        mMoved = false;
        for (int i = 0; i < HEIGHT; i++) {
            for (int j = WIDTH-1; j >= 0; j--) {
                if(!mSlots[j, i].IsEmpty())
                    CheckSlot(mSlots[j, i], NextSlotRight);
            }
        }
        OnMoveDone ();
    }

    public void MoveUp()
    {
        mMoved = false;
        for (int i = 0; i < WIDTH; i++) {
            for (int j = HEIGHT-1; j >= 0; j--) {
                if(!mSlots[i, j].IsEmpty())
                    CheckSlot(mSlots[i, j], NextSlotUp);
            }
        }
        OnMoveDone ();
    }

    public void MoveDown()
    {
        mMoved = false;
        for (int i = 0; i < WIDTH; i++) {
            for (int j = 0; j < HEIGHT; j++) {
                if(!mSlots[i, j].IsEmpty())
                    CheckSlot(mSlots[i, j], NextSlotDown);
            }
        }
        OnMoveDone ();
    }

    /// <summary>
    /// The follow-up runs on a 0.07 s timer, and only if something moved. For example, a first
    /// merging move raises mUpgradeLv from 0 to 1 and plays disappear0; a run of merges climbs to
    /// disappear10 at most, and a move without a merge resets it.
    /// </summary>
    private void OnMoveDone()
    {
        if (mMoved) {
            AlarmTimer.GetTimer (this.gameObject).StartTimer (0.07f, delegate {

                GameManager.GetFramework<AudioPlayer>().PlayAudio("meowcard");
                if (mHasUpgrade) {
                    mUpgradeLv++;
                } else {
                    mUpgradeLv = 0;
                }
                if (mUpgradeLv > 0) {
                    if (mUpgradeLv > 11) {
                        mUpgradeLv = 11;
                    }
                    string upgradeAudio = string.Format("disappear{0}", mUpgradeLv-1);
                    GameManager.GetFramework<AudioPlayer>().PlayAudio(upgradeAudio);
                }
                mHasUpgrade = false;
                NewBlock();
                // Clearing every Lock here means a lock never outlasts the move that set it.
                foreach (Block block in mBlocks) {
                    block.Lock = false;
                }
                // A full board after spawning triggers the dead check; the first time this happens
                // in a game, an interstitial is requested.
                if (mBlocks.Count == WIDTH * HEIGHT) {
                    _fullBlockTimes ++;
                    if (_fullBlockTimes == 1) {
                        Meow2048.Plugins.PlatformPlugins.RequestInterstitialAd();
                    }
                    CheckDeadBoard();
                }

            });
        }
    }

    /// <summary>
    /// Walks one block step by step in the delegate's direction. It slides into empty slots, merges
    /// once into an equal, unlocked block below MAX_VALUE, and otherwise stops. Example, MoveLeft
    /// on row 2,2,2,empty: the second 2 merges into the first to make 4, and the third slides to
    /// x=1 and stops against the 4, leaving 4,2.
    /// </summary>
    private void CheckSlot(Slot slot, NextSlot nextSlotDelegate)
    {
        Block block = slot.Block;
        Slot nextSlot;
        nextSlotDelegate (slot, out nextSlot);
        while(nextSlot != null)
        {
            if (nextSlot.IsEmpty()) {
                // Order matters here. Clearing the old slot nulls block.Slot, and the next
                // assignment sets it to nextSlot; the reverse order would leave block.Slot null.
                slot.Block = null;
                nextSlot.Block = block;
                mMoved = true;
            } else {
                if (block.Value != nextSlot.Block.Value || nextSlot.Block.Lock) {
                    break;
                } else {
                    if (block.Value >= MAX_VALUE) {
                        break;
                    } else {
                        // The moving block is dropped from mBlocks and absorbed; the block already
                        // in nextSlot is the one upgraded.
                        mBlocks.Remove (block);
                        block.Absorbed (nextSlot.Pos);
                        slot.Block = null;
                        nextSlot.Block.Upgrade ();
                        this.mMaxValue = Mathf.Max (this.mMaxValue, nextSlot.Block.Value);
                        // Reaching 512 then 1024 shows two panels.
                        if (this.mMaxValue >= LOWER_BINGO_NUMBER && this.mMaxValue > this.mBingoValue) {
                            this.mBingoValue = this.mMaxValue;
                            CanvasControl.Instance.ShowPanel<BingoPanel> (BingoPanel.Name);
                        }
                        mMoved = true;
                        mHasUpgrade = true;
                        break;
                    }
                }
            }
            slot = nextSlot;
            nextSlotDelegate (slot, out nextSlot);
        }

    }
        

    /// <summary>
    /// Each neighbour lookup returns null past the board edge, which ends CheckSlot's walk.
    /// </summary>
    private void NextSlotLeft (Slot currentSlot, out Slot nextSlot)
    {
        if (currentSlot.X - 1 >= 0) {
            nextSlot = mSlots [currentSlot.X - 1, currentSlot.Y];
        } else {
            nextSlot = null;
        }
    }
    private void NextSlotRight (Slot currentSlot, out Slot nextSlot)
    {
        if (currentSlot.X + 1 < WIDTH) {
            nextSlot = mSlots [currentSlot.X + 1, currentSlot.Y];
        } else {
            nextSlot = null;
        }
    }
    private void NextSlotUp (Slot currentSlot, out Slot nextSlot)
    {
        if (currentSlot.Y + 1 < HEIGHT) {
            nextSlot = mSlots [currentSlot.X, currentSlot.Y + 1];
        } else {
            nextSlot = null;
        }
    }
    private void NextSlotDown (Slot currentSlot, out Slot nextSlot)
    {
        if (currentSlot.Y - 1 >= 0) {
            nextSlot = mSlots [currentSlot.X, currentSlot.Y - 1];
        } else {
            nextSlot = null;
        }
    }

    delegate void NextSlot (Slot currentSlot, out Slot nextSlot);

    public void Pause()
    {
        mBoardLock = true;
    }

    public void Resume()
    {
        StartCoroutine (ProcessResume());
    }

    private IEnumerator ProcessResume(){
        yield return new WaitForSeconds (0.5f);
        mBoardLock = false;
    }

    /// <summary>
    /// Reads the touch each frame. Once the drag from its start exceeds MOVE_DISTANCE_CHECK, it
    /// fires one move and locks until release; a CurrentPos of zero counts as no drag.
    /// </summary>
    private void Update()
    {
        if (mBoardLock) {
            return;
        }

        Vector3 touchPos = Vector3.zero;
        GameObject touchObj = null;


        TouchDetector.TouchInfo status = mTouchDetector.TouchTest (out touchPos, out touchObj);

        if (!mTouchLock && status.CurrentPos != Vector3.zero && Vector3.Distance (status.StartPos, status.CurrentPos) > MOVE_DISTANCE_CHECK) {
            mTouchLock = true;

            Vector3 moveVector = status.CurrentPos - status.StartPos;
            // Vector3.Angle gives 0 to 180 from straight up, and AngleDir folds leftward drags
            // into 180 to 360, giving a clockwise bearing. For example, a drag to (1,0) gives 90
            // and MoveRight, and a drag to (-1,0) gives 270 and MoveLeft.
            float angle = Vector3.Angle (moveVector, new Vector3(0, 1, 0));
            if (AngleDir (new Vector3(0, 1, 0), moveVector, new Vector3(0, 0, 1)) == 1) {
                angle = 360 - angle;
            } 

            if (angle < 45 || angle >= 315 ) {
                MoveUp ();
            } else if (angle < 315 && angle >= 225) {
                MoveLeft ();
            } else if (angle < 225 && angle >= 135) {
                MoveDown ();
            } else if (angle < 135 && angle >= 45) {
                MoveRight ();
            }
        }

        if (mTouchDetector.CurrentState == TouchDetector.TouchState.RELEASE) {
            mTouchLock = false;
        }
    }

    /// <summary>
    /// Returns the sign of (forward × targetDir) · up: +1 when targetDir lies counter-clockwise of
    /// forward around up, including when they are parallel, otherwise -1.
    /// </summary>
    private float AngleDir(Vector3 forward, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(forward, targetDir);
        float dir = Vector3.Dot(perp, up);          
        if (dir >= 0.0F)
        {
            return 1.0F;
            
        }
        else
        {
            return -1.0F;
        }
    }


    /// <summary>
    /// Removes and fades every block with exactly this value and returns how many there were.
    /// Matches are gathered first because mBlocks can't be changed inside its own foreach.
    /// </summary>
    public int BlowUpBlock(int value)
    {
        List<Block> toBeRemoved = new List<Block> ();
        foreach (Block block in mBlocks) {
            if (block.Value == value) {
                toBeRemoved.Add(block);
            }
        }
        foreach (Block block in toBeRemoved) {
            mBlocks.Remove(block);
            block.Slot.KillBlock();
        }

        return toBeRemoved.Count;
    }
}
