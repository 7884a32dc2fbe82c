namespace SyreVik.Framework
{
	/// <summary>
	/// Members are positional, so inserting one renumbers the later values.
	/// </summary>
	public enum EntryEvent
	{
		UI_GO_NEXT_SCENE, // 유저 입장에서 씬을 넘어감
        UI_GO_NEXT_SCENE_ASYNC,
		UI_SHOW_TRANSITION // 트랜지션
	};
}
