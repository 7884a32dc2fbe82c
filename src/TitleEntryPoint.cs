/*
 * Sets up the title scene: it initialises the analytics helper, the platform plugins and the local
 * notification, then shows the title panel. It plays the title music at full volume, stopping
 * other music first only when a different clip is playing. It removes the banner and registers a
 * back handler that does nothing.
 */
using SyreVik.Analysis;
using SyreVik.Framework;
using SyreVik.Localization;
using SyreVik.Notification;
using SyreVik.Transition;
using SyreVik.UI;
using SyreVik.UUI;
using UnityEngine;

public class TitleEntryPoint : BaseEntryPoint
{
    public UguiFadeTransition FadeOutTransition;
		
    private void Start()
    {
        FlurryHelper.Init();
        Meow2048.Plugins.PlatformPlugins.Init();
        InitLocalNotification();
        CanvasControl.Instance.ShowPanel<TitlePanel> (TitlePanel.Name);
		AudioPlayer lAudioPlayer = GameManager.GetFramework<AudioPlayer>();
		if(lAudioPlayer.PlayingMusicClipName != null && !lAudioPlayer.PlayingMusicClipName.Equals("title_bgm"))
		{
			lAudioPlayer.StopMusic();
		}
		lAudioPlayer.SetMusicVolume(1f);
		lAudioPlayer.PlayMusic("title_bgm", true);
		GameManager.Instance.RegisterEvent (GameEvent.ANDROID_BACK_BUTTON_PRESSED, this, OnBack);
        Meow2048.Plugins.PlatformPlugins.RemoveBanner();
    }

    protected override void OnAfterDestroy()
    {
        GameManager.Instance.UnRegisterEvent (GameEvent.ANDROID_BACK_BUTTON_PRESSED, this);
    }

    protected override void OnGoToNextScene(string nextScene)
    {
        GameManager.GetFramework<AudioPlayer>().FadeOutMusic(0.2f);
        // With no FadeOutTransition assigned, this override never calls GoNextScene.
        if(FadeOutTransition != null)
        {
            FadeOutTransition.Exit(() => { GoNextScene(); });
        }
    }

	private void OnBack(System.Object data)
	{
	}
		
	private void InitLocalNotification()
	{
        // The repeat time and localized message are set on the shared notification instance each
        // time the title opens.
        LocalNotificationManager.NotificationInstance.RegularNotificationTime = 172800;
		LocalNotificationManager.NotificationInstance.RegularNotificationMsg = WelviraLocalization.Localize("NOTIFICATION_MSG");
	}
}
