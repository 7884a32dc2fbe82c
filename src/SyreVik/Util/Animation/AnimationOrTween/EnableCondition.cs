namespace SyreVik.Util.Animation.AnimationOrTween
{
    /// <summary>
    /// DoNothing is 0, so it is the default value.
    /// </summary>
    public enum EnableCondition
    {
		DoNothing, // 아무것도 하지 않음
		EnableThenPlay // 트윈을 활성화 시킨 다음 재생함
    }
}
