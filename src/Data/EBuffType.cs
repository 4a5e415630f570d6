namespace Data
{
    /// <summary>
    /// Buff 类型 (BuffBase.Type)
    /// </summary>
    public enum EBuffType
    {
        Once = 0,       //一次性
        Keep = 1,       //持续, 结束时还原
        Delta = 2,      //间隔生效
        Permanent = 3,  //永久
    }
}
