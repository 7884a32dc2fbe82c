namespace SyreVik.Util.Animation.AnimationOrTween
{
    /// <summary>
    /// Reverse is -1, which makes Toggle 0 (the default) and Forward 1.
    /// </summary>
    public enum Direction
    {
        Reverse = -1, // 뒤에서 앞
        Toggle, // 토글
        Forward, // 앞에서 뒤
    }
}
