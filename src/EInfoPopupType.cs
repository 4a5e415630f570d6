/// <summary>
/// 头顶飘字类型
/// </summary>
public enum EInfoPopupType
{
    PLAYER_DAMAGE,      //反弹伤害
    PLAYER_RECOVERY,    //吸血恢复
}
