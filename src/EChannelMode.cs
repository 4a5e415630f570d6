/// <summary>
/// 频道模式 (tier), equal to the RandomScene row ID; 0 is invalid.
/// </summary>
public enum EChannelMode
{
    None = 0,
    /// <summary>
    /// 初级
    /// </summary>
    Junior = 1,
    /// <summary>
    /// 中级
    /// </summary>
    Intermediate = 2,
    /// <summary>
    /// 高级
    /// </summary>
    Advanced = 3,
}
