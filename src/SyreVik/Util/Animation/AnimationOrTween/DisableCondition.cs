using UnityEngine;

namespace SyreVik.Util.Animation.AnimationOrTween
{
    /// <summary>
    /// The values follow Direction's signs: -1 reverse, 1 forward, 0 neither.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1, // 트윈이 뒤에서 앞으로 이동하고 정방향 끝에 도달하면 비활성화
        DoNotDisable = 0, // 비활성화 하지 않음
        DisableAfterForward = 1, // 트윈이 앞에서 뒤로 이동하고 역방향 끝에 도달하면 비활성화
    }
}
