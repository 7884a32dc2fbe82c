/*
 * Tracks a round's score through game events. NEW_GAME builds a fresh ResultInfo carrying the
 * saved best. ADD_SCORE adds the event's int and raises the best when it is passed. END_GAME saves
 * the best to PlayerPrefs only when it was beaten. Both score-changing handlers broadcast
 * SCORE_UPDATE with mResult. NEW_GAME must arrive first, since the other handlers use mResult
 * without a null check.
 */
using UnityEngine;
using SyreVik.Framework;

public class ScoreManager : GameFramework
{
    // ビルド時に初期化されてしまわないようにする！
    private static readonly string cKeyBestScore = "KEY_INT_BEST_SCORE";
    private static readonly string cKeyBestEnemy = "KEY_INT_BEST_ENEMY";

    private ResultInfo mResult;
    private bool mIsBreakRecord;

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        Initialize();
        GameManager.Instance.RegisterEvent("NEW_GAME", this, NewRound);
        GameManager.Instance.RegisterEvent("ADD_SCORE", this, OnScoreAdd);
        GameManager.Instance.RegisterEvent("DEFEAT_ENEMY", this, OnEnemyDefeat);
        GameManager.Instance.RegisterEvent("END_GAME", this, EndRound);
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    // OnDestroy is called when the MonoBehaviour will be destroyed.
    private void OnDestroy()
    {
        GameManager.Instance.UnRegisterEvent("NEW_GAME", this);
        GameManager.Instance.UnRegisterEvent("ADD_SCORE", this);
        GameManager.Instance.UnRegisterEvent("DEFEAT_ENEMY", this);
        GameManager.Instance.UnRegisterEvent("END_GAME", this);
    }

    private void Initialize()
    {
    }

    public ResultInfo GetResultInfo()
    {
        return mResult;
    }

    private void NewRound(object data)
    {
        mIsBreakRecord = false;

        mResult = new ResultInfo();

        mResult.Score = 0;
        mResult.BestScore = 0;

        // On the first run this stores a best of 0, so the key exists from then on.
        if (PlayerPrefs.HasKey(cKeyBestScore))
        {
            mResult.BestScore = PlayerPrefs.GetInt(cKeyBestScore);
        }
        else
        {
            mResult.BestScore = 0;
            PlayerPrefs.SetInt(cKeyBestScore, mResult.BestScore);
        }

        mResult.Score = 0;
        mResult.IsScoreNewRecord = false;

        mIsBreakRecord = false;

        GameManager.Instance.SendMessage(GameEvent.SCORE_UPDATE, mResult);
    }

    private void EndRound(object data)
    {
        if (mResult.IsScoreNewRecord)
        {
            PlayerPrefs.SetInt(cKeyBestScore, mResult.BestScore);
        }
    }

    private void OnScoreAdd(object data)
    {
        // The event data must be a boxed int; any other type throws on this cast.
        int score = (int)data;
        mResult.Score += score;
        // With a best of 500, a score going from 480 to 520 sets the best to 520 and marks a new
        // record, which EndRound then saves.
        if (mResult.Score > mResult.BestScore)
        {
            mResult.BestScore = mResult.Score;
            mResult.IsScoreNewRecord = true;
        }

        GameManager.Instance.SendMessage(GameEvent.SCORE_UPDATE, mResult);
    }

    private void OnEnemyDefeat(object data)
    {
    }
}
