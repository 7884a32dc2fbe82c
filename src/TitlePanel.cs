/*
 * Title menu. Start sends the scene event for GameScene, and language switches localization to its
 * next language. Ranking, help and credits each open their panel through CanvasControl, and OnTest
 * shows an interstitial ad directly.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Localization;
using SyreVik.Framework;
using Meow2048.Plugins;

public class TitlePanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Title/TitlePanel";

    public void OnStartClicked()
    {
        EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, "GameScene");
    }

    public void OnLanguageClicked()
    {
        WelviraLocalization.instance.ChangeToNextLanguage();
    }

    public void OnRankingClicked()
    {
        CanvasControl.Instance.ShowPanel<LocalRankingPanel>(LocalRankingPanel.Name);
    }

    public void OnHelpClicked()
    {
        CanvasControl.Instance.ShowPanel<TutorialPanel>(TutorialPanel.Name);
    }

    public void OnCreditClicked()
    {
        CanvasControl.Instance.ShowPanel<CreditPanel>(CreditPanel.Name);
    }

    public void OnTest()
    {
        PlatformPlugins.ShowInterstitialAd();
    }
}
