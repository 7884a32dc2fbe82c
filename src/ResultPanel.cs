/*
 * End-of-round screen. OnShow reads the ScoreManager's ResultInfo, shows score and best, submits
 * the score to the local ranking under 0, 0, and shows the board's BestNumber as block and digit
 * sprites. AfterOpen then either lets RatingHelper open the rating panel or, when it does not,
 * shows an interstitial ad half a second later from a coroutine. Restart builds a new board and
 * closes the panel; back to title sends the TitleScene event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Framework;
using SyreVik.Framework.Ranking;
using Meow2048.Plugins;

public class ResultPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Game/ResultPanel";

    private const string RESULT_COUNTER = "RC";
    private const int SHOW_RATE_5_STARS = 3;

    public Text ScoreLabel;
    public Text BestScoreLabel;
    public Image BestBlockImage;
    public Image BestNumberImage;

    public override void OnShow()
    {
        ResultInfo resultInfo = GameManager.GetFramework<ScoreManager>().GetResultInfo();

        UICommon.SetLabel(ScoreLabel, resultInfo.Score.ToString());
        UICommon.SetLabel(BestScoreLabel, resultInfo.BestScore.ToString());

        SubmitScore(resultInfo.Score);

        int bestNumber = GameManager.GetFramework<BoardManager>().BestNumber;
        BestBlockImage.SetSprite("BoardSpriteCollection", "cat_" + bestNumber);
        BestNumberImage.SetSprite("BoardSpriteCollection", bestNumber.ToString());

        // Sizes the digit rect to the image's mainTexture, so it must follow SetSprite to pick up
        // the new sprite's texture.
        BestNumberImage.rectTransform.SetWidth(BestNumberImage.mainTexture.width);
        BestNumberImage.rectTransform.SetHeight(BestNumberImage.mainTexture.height);
    }

    public override void AfterOpen()
    {
        // The rating prompt and the ad never both appear for the same result.
        if (!RatingHelper.RequestResultRating())
        {
            ShowAds();
        }
    }

    private void SubmitScore(int score)
    {
        GameManager.GetFramework<LocalRankingManager>().SubmitScore(0, 0, score);
    }

    public void OnRestartClicked()
    {
        GameManager.GetFramework<BoardManager>().NewBoard();

        HideAds();

        ClosePanel();
    }

    public void OnBackToTitleClicked()
    {
        HideAds();

        EntryPointHelper.SendEvent(EntryEvent.UI_GO_NEXT_SCENE, "TitleScene");
    }

    private void ShowAds()
    {
        StartCoroutine(ProcessShowAds());
    }

    private IEnumerator ProcessShowAds()
    {
        yield return new WaitForSeconds(0.5f);

        PlatformPlugins.ShowInterstitialAd();
    }

    private void HideAds()
    {
    }
}
