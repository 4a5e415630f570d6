/// <summary>
/// Table of a hero's default equipment keyed by the pair of UnitID and Index packed into one long.
/// </summary>
public class DefaultPlayerEquipManager : TableManager<DefaultPlayerEquip, DefaultPlayerEquipManager>
{
	/// <summary>
	/// UnitID goes in the high 32 bits and Index in the low bits, so ForEach(UnitID) walks one hero's rows.
	/// </summary>
	public override long Key(DefaultPlayerEquip item)
	{
		return (((long)item.UnitID) << 32) + item.Index;
	}
}
