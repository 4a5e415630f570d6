/// <summary>
/// Keys LevelSetup table rows by their level ID, widened to long.
/// </summary>
public class LevelSetupManager : TableManager<LevelSetup, LevelSetupManager>
{
	public override long Key(LevelSetup item)
	{
		return item.ID;
	}
}
