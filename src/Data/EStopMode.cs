namespace Data
{
    /// <summary>
    /// 自身特效结束方式: IMMEDIATE leaves the effect where the volume ended.
    /// </summary>
    public enum EStopMode
    {
        IMMEDIATE,
    }
}
