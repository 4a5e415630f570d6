/// <summary>
/// Table keyed by the pair of skill ID and level packed into one long.
/// </summary>
public class SkillBaseManager : TableManager<SkillBase, SkillBaseManager>
{
    /// <summary>
    /// ID goes in the high 32 bits and Level in the low bits, as in PlayerAttribManager.
    /// </summary>
    public override long Key(SkillBase item)
    {
        return (((long)item.ID) << 32) + item.Level;
    }

    /// <summary>
    /// Same packing as Key(); null for a level that does not exist.
    /// </summary>
    public SkillBase GetItem(int key1, int key2)
    {
        return GetItem((((long)key1) << 32) + key2);
    }
}
