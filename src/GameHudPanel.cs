/*
 * Shows the current and best score. Both labels start at "0" and then follow each SCORE_UPDATE
 * event. The pause button opens PausePanel.
 */
using SyreVik.Framework;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.UI;

public class GameHudPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Game/GameHudPanel";

    public Text ScoreLabel;
    public Text BestScoreLabel;

    void Awake()
    {
        UICommon.SetLabel(ScoreLabel, "0");
        UICommon.SetLabel(BestScoreLabel, "0");

        GameManager.Instance.RegisterEvent(GameEvent.SCORE_UPDATE, this, OnScoreUpdate);
    }

    void OnDestroy()
    {
        // Pairs with the registration in Awake, which is keyed by this instance.
        GameManager.Instance.UnRegisterEvent(GameEvent.SCORE_UPDATE, this);
    }

    private void OnScoreUpdate(object data)
    {
        // The event data must be a ResultInfo; any other type throws on this cast.
        ResultInfo result = (ResultInfo)data;
        UICommon.SetLabel(ScoreLabel, result.Score.ToString());
        UICommon.SetLabel(BestScoreLabel, result.BestScore.ToString());
    }

    public void OnPauseClicked()
    {
        CanvasControl.Instance.ShowPanel<PausePanel>(PausePanel.Name);
    }
}
