/// <summary>
/// Table of anger bonuses looked up by whole HP percent.
/// </summary>
public class AngerBaseManager : TableManager<AngerBase, AngerBaseManager>
{
	public override long Key(AngerBase item)
	{
		return item.ID;
	}
}
