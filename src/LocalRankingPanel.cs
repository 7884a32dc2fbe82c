/*
 * Shows at most five records from the local ranking manager, read with both arguments 0, the same
 * 0, 0 that ResultPanel submits under. Row i shows rank i + 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Framework;
using SyreVik.Framework.Ranking;

public class LocalRankingPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Title/LocalRankingPanel";

    private const int TOP_RANKING = 3;

    public LocalRankingItemUI ContentUIPrefab;
    public GridLayoutGroup ContentRoot;

    public override void OnShow()
    {
        List<RankData> records = GameManager.GetFramework<LocalRankingManager>().GetAllRecords(0, 0);
        int rankingCount = records.Count;
        // e.g. 8 records give 5 rows, and 2 records give 2 rows.
        if (records.Count > 5)
        {
            rankingCount = 5;
        }

        // The row list comes from ContentRoot given the prefab and the row count, and is indexed
        // up to rankingCount - 1.
        List<LocalRankingItemUI> uis = ContentRoot.gameObject.GetComponentsInChildren<LocalRankingItemUI>(ContentUIPrefab, rankingCount);
        for (int i = 0; i < rankingCount; i++)
        {
            LocalRankingItemUI ui = uis[i];
            RankData data = records[i];
            ui.Refresh(i + 1, data);
        }
    }

    public void OnCloseButtonClicked()
    {
        ClosePanel();
    }
}
