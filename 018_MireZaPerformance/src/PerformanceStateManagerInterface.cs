namespace MireZa.Performance
{
	using System;
	using System.Collections;

	/// <summary>
	/// The graph data of one console or command: which targets (GraphTarget) over which period,
	/// the data for them, and the end of the session.
	/// </summary>
	public interface PerformanceStateManagerInterface
	{
		void ChangeSetting(ArrayList targets, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod, bool readFromCollectData);
		ArrayList GetData();
		void End();
	}
}
