/// <summary>
/// All the event struct is defined here (include send and receive)
/// </summary>
public class GameEvent
{
	/// <summary>
	/// Event names are plain strings, so any two events with equal text are the same event.
	/// </summary>
	public const string TIME_UPDATE = "TIME_UPDATE";
	public const string TIME_UP = "TIME_UP";

	/// <summary>
	/// BoardManager sends NEW_GAME from NewBoard and END_GAME when the result panel opens.
	/// </summary>
	public const string NEW_GAME = "NEW_GAME";
	public const string END_GAME = "END_GAME";

	public const string CHARACTER_ATTACK = "CHARACTER_ATTACK";
	public const string ENEMY_SPAWN = "ENEMY_SPAWN";
	public const string ENEMY_HIT = "ENEMY_HIT";
	public const string ALL_ENEMY_DEAD = "ALL_ENEMY_DEAD";

	public const string ADD_SCORE = "ADD_SCORE";
	public const string DEFEAT_ENEMY = "DEFEAT_ENEMY";
	public const string SCORE_UPDATE = "SCORE_UPDATE";

    /// <summary>
    /// Both entry points register this in Start and unregister it when destroyed.
    /// </summary>
    public const string ANDROID_BACK_BUTTON_PRESSED = "ANDROID_BACK_BUTTON_PRESSED";

    public const string UI_GO_NEXT_SCENE = "UI_GO_NEXT_SCENE";
    public const string UI_RESULT_ANIMATION_END = "UI_RESULT_ANIMATION_END";
}
