/// <summary>
/// Keys RechargeGoldBase table rows by their ID, widened to long.
/// </summary>
public class RechargeGoldBaseManager : TableManager<RechargeGoldBase, RechargeGoldBaseManager>
{
	public override long Key(RechargeGoldBase item)
	{
		return item.ID;
	}
}
