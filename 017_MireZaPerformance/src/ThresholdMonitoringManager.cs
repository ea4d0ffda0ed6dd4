namespace MireZa.Performance
{
	using System;
	using System.Collections;

	/// <summary>
	/// Keeps one threshold monitoring instance per threshold target and node, making, remaking
	/// and deleting them as the threshold tasks say.
	/// </summary>
	public class ThresholdMonitoringManager : TaskExecuter
	{
		/// <summary>
		/// The instances now monitoring (ThresholdMonitoringInstance).
		/// </summary>
		public ArrayList ThresholdMonitoringInstances = ArrayList.Synchronized(new ArrayList());

		/// <summary>
		/// Whether the last notice to PVM got through (ThresholdNotice).
		/// </summary>
		public bool PVMIsAlive = true;

		public void Execute(TaskInformation ti)
		{
			ServiceRegistry.Service.WriteTrace("ThresholdMonitoringManager.Execute", true);
			try
			{
				TIThresholdMonitoringInstance task = (TIThresholdMonitoringInstance)ti;
				if (task is TIThresholdMonitoringInstanceMaking)
				{
					Add(task);
				}
				else if (task is TIThresholdMonitoringInstanceRemaking)
				{
					Remove(task);
					Add(task);
				}
				else if (task is TIThresholdMonitoringInstanceDeleting)
				{
					Remove(task);
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("ThresholdMonitoringManager.Execute", false);
			}
		}

		private void Add(TIThresholdMonitoringInstance task)
		{
			ThresholdMonitoringInstance instance = new ThresholdMonitoringInstance(task.Target, task.NodeLevel, task.NodeID);
			instance.Start();
			ThresholdMonitoringInstances.Add(instance);
		}

		private void Remove(TIThresholdMonitoringInstance task)
		{
			lock (ThresholdMonitoringInstances.SyncRoot)
			{
				for (int i = ThresholdMonitoringInstances.Count - 1; i >= 0; i--)
				{
					ThresholdMonitoringInstance instance = (ThresholdMonitoringInstance)ThresholdMonitoringInstances[i];
					if (instance.Target.ID == task.Target.ID && instance.TargetNodeID == task.NodeID
						&& instance.TargetNodeLevel == task.NodeLevel)
					{
						instance.End();
						ThresholdMonitoringInstances.RemoveAt(i);
					}
				}
			}
		}
	}
}
