/// <summary>
/// Keys player attribute rows by class ID and level, packed into one long.
/// </summary>
public class PlayerAttribManager : TableManager<PlayerAttrib, PlayerAttribManager>
{
    public override long Key(PlayerAttrib item)
    {
        return (((long)item.ID) << 32) + item.Level;
    }

    public PlayerAttrib GetItem(int key1,int key2)
    {
        // Packs the same way as Key so lookups match, e.g. ID 3 at level 5 gives 3·2^32+5 =
        // 12884901893.
        return GetItem((((long)key1) << 32) + key2);
    }
}
