namespace Data
{
    /// <summary>
    /// 攻击框类型; Cuboid is the AttackFrame ProtoInclude tag of FrameCuboid.
    /// </summary>
    public enum EHitDefnitionFrame
    {
        Cuboid = 1,
        Circle = 2,
    }
}
