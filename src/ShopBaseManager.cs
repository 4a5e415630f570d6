/// <summary>
/// Keys ShopBase table rows by their shop type Id, widened to long.
/// </summary>
public class ShopBaseManager : TableManager<ShopBase, ShopBaseManager>
{
	public override long Key(ShopBase item)
	{
		return item.Id;
	}
}
