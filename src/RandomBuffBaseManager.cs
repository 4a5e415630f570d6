/// <summary>
/// Keys RandomBuffBase table rows by their ID, widened to long.
/// </summary>
public class RandomBuffBaseManager : TableManager<RandomBuffBase, RandomBuffBaseManager>
{
	public override long Key(RandomBuffBase item)
	{
		return item.ID;
	}
}
