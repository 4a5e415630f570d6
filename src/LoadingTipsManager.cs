/// <summary>
/// Keys LoadingTips table rows by their tip ID, widened to long.
/// </summary>
public class LoadingTipsManager : TableManager<LoadingTips, LoadingTipsManager>
{
	public override long Key(LoadingTips item)
	{
		return item.ID;
	}
}
