namespace Data
{
    /// <summary>
    /// 特效绑定方式: PARENT places the effect at the owner, SUB also parents it; the BONE modes use
    /// the bone at BonePath.
    /// </summary>
    public enum EEffectBindMode
    {
        PARENT,
        SUB,
        BONE_PARENT,
        BONE_SUB,
    }
}
