/// <summary>
/// Keys RandomName table rows by their ID, widened to long.
/// </summary>
public class RandomNameManager : TableManager<RandomName, RandomNameManager>
{
	public override long Key(RandomName item)
	{
		return item.ID;
	}
}
