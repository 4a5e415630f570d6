/// <summary>
/// Keys ItemBase table rows by their item ID, widened to long.
/// </summary>
public class ItemBaseManager : TableManager<ItemBase, ItemBaseManager>
{
	public override long Key(ItemBase item)
	{
		return item.ID;
	}
}
