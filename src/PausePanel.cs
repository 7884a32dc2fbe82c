/*
 * Pause menu. On show it syncs the music and sound toggles with the audio player's mute flags,
 * shows a banner and pauses the board, and the banner is removed whenever the panel hides. Resume
 * and Restart close the panel before acting on the board.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Framework;
using Meow2048.Plugins;

public class PausePanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Game/PausePanel";

    public Toggle MusicToggle;
    public Toggle SoundToggle;

    public override void OnShow()
    {
        UpdateToggles();

        PlatformPlugins.ShowBanner();

        GameManager.GetFramework<BoardManager>().Pause();
    }

    public override void OnHide()
    {
        PlatformPlugins.RemoveBanner();
    }

    public void OnResumeClicked()
    {
        ClosePanel();

        GameManager.GetFramework<BoardManager>().Resume();
    }

    public void OnRestartClicked()
    {
        ClosePanel();

        GameManager.GetFramework<BoardManager>().NewBoard();
    }

    public void OnBackToTitleClicked()
    {
        EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, "TitleScene");
    }

    public void OnMusicToggle()
    {
        GameManager.GetFramework<AudioPlayer>().IsMusicMute = !MusicToggle.isOn;
    }

    public void OnSoundToggle()
    {
        GameManager.GetFramework<AudioPlayer>().IsSoundMute = !SoundToggle.isOn;
    }

    private void UpdateToggles()
    {
        // A toggle that is on means not muted, so each toggle is the inverse of its mute flag, and
        // the toggle handlers invert it back.
        MusicToggle.isOn = !GameManager.GetFramework<AudioPlayer>().IsMusicMute;
        SoundToggle.isOn = !GameManager.GetFramework<AudioPlayer>().IsSoundMute;
    }
}
