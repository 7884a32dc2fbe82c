/*
 * Starts the game scene. It fades in, restarts the game music at 0.4 volume, sets up the board
 * with Init and then NewBoard, shows the HUD and routes the Android back button. Leaving the scene
 * fades the music and, when a fade transition is assigned, waits for it to finish before calling
 * GoNextScene.
 */
using SyreVik.Analysis;
using SyreVik.Framework;
using SyreVik.Localization;
using SyreVik.Notification;
using SyreVik.Transition;
using SyreVik.UI;
using SyreVik.UUI;
using UnityEngine;

public class GameEntryPoint : BaseEntryPoint
{
    public UguiFadeTransition FadeTransition;

    #region implementation

    protected override void OnAwake()
    {
        FadeTransition.Enter (() => {});
        GameManager.GetFramework<AudioPlayer>().StopMusic();
        GameManager.GetFramework<AudioPlayer>().SetMusicVolume(0.4f);
        GameManager.GetFramework<AudioPlayer>().PlayMusic("game_bgm", true);
        // Called only for its side effect; the returned instance is not kept.
        GameManager.GetFramework<ScoreManager>();
        GameManager.GetFramework<BoardManager> ().Init ();
        GameManager.GetFramework<BoardManager> ().NewBoard ();
    }

    void Start()
    {
        CanvasControl.Instance.ShowPanel<GameHudPanel>(GameHudPanel.Name);
        GameManager.Instance.RegisterEvent(GameEvent.ANDROID_BACK_BUTTON_PRESSED, this, OnBack);
    }

    protected override void OnAfterDestroy()
    {
        // Removes the registration made in Start, so the destroyed entry point stops receiving
        // back presses.
        GameManager.Instance.UnRegisterEvent (GameEvent.ANDROID_BACK_BUTTON_PRESSED, this);
    }

    #endregion

    #region callback

    protected override void OnGoToNextScene (string nextScene)
    {
        GameManager.GetFramework<AudioPlayer>().FadeOutMusic(0.2f);
        if(FadeTransition != null)
        {
            FadeTransition.Exit(() => { GoNextScene(); });
        }
        else
        {
            GoNextScene();
        }
    }

    /// <summary>
    /// Back restarts from the result panel, resumes from the pause panel if open, and otherwise
    /// opens the pause panel.
    /// </summary>
    private void OnBack(object data)
    {
        if (CanvasControl.Instance.IsPanelShow<ResultPanel>()) {
            CanvasControl.Instance.GetPanel<ResultPanel>(ResultPanel.Name, false).OnRestartClicked ();
        } else if (CanvasControl.Instance.IsPanelShow<PausePanel>()) {
            CanvasControl.Instance.GetPanel<PausePanel>(PausePanel.Name, false).OnResumeClicked ();
        } else {
            CanvasControl.Instance.ShowPanel<PausePanel>(PausePanel.Name);
        }
    }

    #endregion

}
