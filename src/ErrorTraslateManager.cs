/// <summary>
/// Keys ErrorTraslate table rows by their error ID, widened to long.
/// </summary>
public class ErrorTraslateManager : TableManager<ErrorTraslate, ErrorTraslateManager>
{
	public override long Key(ErrorTraslate item)
	{
		return item.ID;
	}
}
