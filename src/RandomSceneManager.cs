/// <summary>
/// Keys RandomScene table rows by their ID, widened to long.
/// </summary>
public class RandomSceneManager : TableManager<RandomScene, RandomSceneManager>
{
	public override long Key(RandomScene item)
	{
		return item.ID;
	}
}
