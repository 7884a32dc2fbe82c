// 결과에 필요한 것들
public struct ResultInfo
{
    /// <summary>
    /// IsScoreNewRecord is stored, not computed from Score and BestScore.
    /// </summary>
    public int Score;
    public int BestScore;
    public bool IsScoreNewRecord;
}
