/*
 * Offers a continue. When PlayerInfo allows a free continue, only the free button shows; otherwise
 * only the video button shows. Every path closes the panel first, then calls DoContinue or
 * OnContinueCancel on the board manager.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Framework;
using Meow2048.Plugins;

public class ContinuePanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Game/ContinuePanel";

    public GameObject VideoButton;
    public GameObject ContinueFreeButton;

    private BoardManager boardManager
    {
        get { return GameManager.GetFramework<BoardManager>(); }
    }

    private bool _isVideoFinished = false;

    public override void OnShow()
    {
        GameManager.GetFramework<AudioPlayer>().FadeOutMusic(0.2f);
        GameManager.GetFramework<AudioPlayer>().PlayAudio("continue");

        bool enableContinueFree = PlayerInfo.IsContinueFreeEnable();
        VideoButton.SetActive(!enableContinueFree);
        ContinueFreeButton.SetActive(enableContinueFree);
    }

    public void OnContinueFreeCLicked()
    {
        ClosePanel();

        boardManager.DoContinue();
    }

    public void OnWatchVideoClicked()
    {
        // Clear the flag left by an earlier video, and attach both callbacks before showing the
        // video. Only the close callback decides the outcome, so a video closed before its finish
        // callback fires cancels the continue.
        _isVideoFinished = false;
        PlatformPlugins.OnRewardVideoFinish = OnVideoFinished;
        PlatformPlugins.OnVideoClosed = OnVideoClosed;
        PlatformPlugins.ShowRewardedVideo();
    }

    private void OnVideoFinished()
    {
        _isVideoFinished = true;

        Debug.Log("OnVideoFinished");
    }

    private void OnVideoClosed()
    {
        ClosePanel();

        if (_isVideoFinished)
        {
            boardManager.DoContinue();
            return;
        }
        else
        {
            boardManager.OnContinueCancel();
        }
    }

    public void OnCancelClicked()
    {
        ClosePanel();

        boardManager.OnContinueCancel();
    }
}
