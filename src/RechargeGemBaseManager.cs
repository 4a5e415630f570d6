/// <summary>
/// Keys RechargeGemBase table rows by their ID, widened to long.
/// </summary>
public class RechargeGemBaseManager : TableManager<RechargeGemBase, RechargeGemBaseManager>
{
	public override long Key(RechargeGemBase item)
	{
		return item.ID;
	}
}
