/// <summary>
/// All the define put here
/// </summary>
public class GameDefine
{
    // Ad area height
    public const float AD_HEIGHT = 100f;
    /// <summary>
    /// Leaderboard id string used for scores.
    /// </summary>
    public const string LEADER_BOARD = "com.syrevik.meow2048.leaderboard.score";
}
