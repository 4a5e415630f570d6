/// <summary>
/// 新手标记 (PlayerStatistics.new_mask 的位)
/// </summary>
public enum NewMaskType
{
    MT_None = 0,
}
