/// <summary>
/// Score change snapshot, holding old, new and difference values plus the best-record state.
/// </summary>
public struct ScoreInfo
{
    public int OldScore;
    public int NewScore;
    public int DiffScore;
    public int BestRecord;
    public bool IsBreakRecord;
}
