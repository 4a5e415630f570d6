/// <summary>
/// Table of buff definitions looked up by ID.
/// </summary>
public class BuffBaseManager : TableManager<BuffBase, BuffBaseManager>
{
	public override long Key(BuffBase item)
	{
		return item.ID;
	}
}
