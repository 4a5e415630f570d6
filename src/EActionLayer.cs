/// <summary>
/// Animator 层: 0 移动, 1 攻击, 2 受击, 3 死亡
/// </summary>
public enum EActionLayer
{
    Attack = 1,
    Dead = 3,
}
