/*
 * One row of the local ranking: Refresh writes the rank, score and date from a RankData and tints
 * the background by rank.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Framework.Ranking;
using SyreVik.Localization;

public class LocalRankingItemUI : MonoBehaviour
{
    public Image BgImage;

    public Text RankingLabel;
    public Text ScoreLabel;
    public Text DateLabel;

    public void Refresh(int inRank, RankData inData)
    {
        SetRankingBg(inRank);

        UICommon.SetLabel(RankingLabel, inRank.ToString());
        UICommon.SetLabel(ScoreLabel, inData.Score);
        UICommon.SetLabel(DateLabel, inData.Date);
    }

    private void SetRankingBg(int inRank)
    {
        // Ranks 1, 2 and 3 get yellow, white and orange. Every other value, including 0 or
        // negatives, gets grey.
        if (inRank == 1)
        {
            BgImage.color = new Color(1f, 0.8f, 0f);
        }
        else if (inRank == 2)
        {
            BgImage.color = Color.white;
        }
        else if (inRank == 3)
        {
            BgImage.color = new Color(0.97f, 0.49f, 0.18f);
        }
        else
        {
            BgImage.color = new Color(0.52f, 0.52f, 0.52f);
        }
    }
}
