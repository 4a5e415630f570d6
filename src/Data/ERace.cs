namespace Data
{
    /// <summary>
    /// 攻击对象: 自身, 友方, 敌方
    /// </summary>
    public enum ERace
    {
        SELF,
        FRIEND,
        ENEMY,
    }
}
