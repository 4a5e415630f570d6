/// <summary>
/// Table of daily task definitions looked up by ID.
/// </summary>
public class TaskBaseManager : TableManager<TaskBase, TaskBaseManager>
{
	public override long Key(TaskBase item)
	{
		return item.ID;
	}
}
