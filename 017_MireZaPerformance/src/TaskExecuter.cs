namespace MireZa.Performance
{
	/// <summary>Runs the tasks whose Executer it is (TaskInformation.Execute hands the task back).</summary>
	public interface TaskExecuter
	{
		void Execute(TaskInformation ti);
	}
}
