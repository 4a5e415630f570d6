/// <summary>
/// Keys EquipAttrib table rows by their int ID, widened to long.
/// </summary>
public class EquipAttribManager : TableManager<EquipAttrib, EquipAttribManager>
{
	public override long Key(EquipAttrib item)
	{
		return item.ID;
	}
}
