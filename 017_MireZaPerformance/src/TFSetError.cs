/*
 * Builds the tasks that follow SetError marking a setting as failed: a resources-changed client
 * notice, a deleting task for the setting on each server, and a deleting task for each threshold
 * monitoring instance whose target method uses that setting's ID.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections;

	public class TFSetError : TaskFactory
	{
		private PerformanceInformation PfmInf;

	    public TFSetError( PerformanceInformation pfminf )
		{
			PfmInf = pfminf;
		}

		/// <summary>
		/// The array holds 1 + servers + matching thresholds, filled in that order. For example,
		/// two servers and one matching threshold instance give four tasks.
		/// </summary>
		public override TaskInformation[] Make()
		{
			ArrayList thresholdInstances = new ArrayList();

			foreach( ThresholdMonitoringInstance thriv in ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances )
			{
				if( thriv.Target.Method.PerformanceInformation.ID == PfmInf.ID )
				{
					thresholdInstances.Add( thriv );
				}
			}

			SvServerNode[] servers = ServiceRegistry.Resources.AllServers;

			TaskInformation[] Components = new TaskInformation[1 + servers.Length + thresholdInstances.Count];
			Int32 i = 0;

			Components[i++] = new TIResourcesChangedClientNotice();
			foreach( SvServerNode server in servers )
			{
				Components[i++] = new TIPerformanceInformationDeleting( ServiceRegistry.GatheringInstanceManager, PfmInf, (ServerGroupNode)server.Parent, server );
			}
			foreach( ThresholdMonitoringInstance thriv in thresholdInstances )
			{
				Components[i++] = new TIThresholdMonitoringInstanceDeleting( ServiceRegistry.ThresholdManager, thriv.Target, thriv.TargetNodeID, thriv.TargetNodeLevel );
			}

			return Components;
		}
	}
}
