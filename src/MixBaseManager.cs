/// <summary>
/// Keys MixBase table rows by their ID, widened to long.
/// </summary>
public class MixBaseManager : TableManager<MixBase, MixBaseManager>
{
	public override long Key(MixBase item)
	{
		return item.ID;
	}
}
