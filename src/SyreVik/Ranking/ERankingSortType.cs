namespace SyreVik.Ranking
{
    /// <summary>
    /// Ascending is 0, so it is the default sort.
    /// </summary>
    public enum ERankingSortType
    {
        // 오름 차순 (낮은 csv rank가 1등)
        Ascending, // LowManner (매너점수가 낮은 순대로) -P 가 1등 = 파싱해서 60점 (주의해야할 사람)
        // 내림 차순 (높은 csv rank가 1등)
        Descending, // HighLevel
    }
}
