namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A server group as the service holds it, with the threshold alarms raised on it.
	/// </summary>
	[Serializable]
	public class SvServerGroupNode : ServerGroupNode
	{
		public int ConnectionID;
		public int ThresholdWarnings;
		public int ThresholdErrors;

		/// <summary>
		/// Takes the settings of a group a console or the management server sends; the servers
		/// the service holds stay.
		/// </summary>
		public new void Set(ServerGroupNode node)
		{
			SetSettings(node);
		}

		public RmThresholdStatus ThreStatus
		{
			get
			{
				return ThresholdErrors > 0 ? RmThresholdStatus.Error
					: ThresholdWarnings > 0 ? RmThresholdStatus.Warning : RmThresholdStatus.Normal;
			}
		}
	}
}
