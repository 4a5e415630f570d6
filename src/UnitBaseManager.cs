/// <summary>
/// Table of hero definitions looked up by ID.
/// </summary>
public class UnitBaseManager : TableManager<UnitBase, UnitBaseManager>
{
	public override long Key(UnitBase item)
	{
		return item.ID;
	}
}
