namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A server group of the resource tree (RM_ServerGroup), holding its servers. A group made from
	/// the management server (SysPvMadeFlag) follows the PVM group named SysPvGroupName or
	/// identified by PvmGroupIdentifier.
	/// </summary>
	[Serializable]
	public class ServerGroupNode : GroupNode
	{
		public string Memo = "";
		public RmGathering GatheringFlag = RmGathering.ON;
		public bool SysPvFlag;
		public string SysPvGroupName = "";
		public bool ReflectIPAddress;
		public AcquireConnectionSettingRule GetConnectionRule = AcquireConnectionSettingRule.None;
		public bool SucceedFlag;
		public bool SysPvMadeFlag;
		public Guid PvmGroupIdentifier = Guid.Empty;
		public bool HasMonitoringProfile;
		public ConnectionSetting ConnectionSettingInformation = new ConnectionSetting();

		/// <summary>
		/// Takes the settings and the servers of another group, as a service sends a group it
		/// changed; the ID stays.
		/// </summary>
		public void Set(ServerGroupNode node)
		{
			SetSettings(node);
			foreach (Node server in this.Nodes)
				this.Remove(server);
			foreach (Node server in node.Nodes)
				this.Add(server);
		}

		/// <summary>
		/// Takes the settings of another group; the ID and the servers stay.
		/// </summary>
		public void SetSettings(ServerGroupNode node)
		{
			this.Name = node.Name;
			this.Type = node.Type;
			this.Memo = node.Memo;
			this.GatheringFlag = node.GatheringFlag;
			this.SysPvFlag = node.SysPvFlag;
			this.SysPvGroupName = node.SysPvGroupName;
			this.ReflectIPAddress = node.ReflectIPAddress;
			this.GetConnectionRule = node.GetConnectionRule;
			this.SucceedFlag = node.SucceedFlag;
			this.SysPvMadeFlag = node.SysPvMadeFlag;
			this.PvmGroupIdentifier = node.PvmGroupIdentifier;
			this.HasMonitoringProfile = node.HasMonitoringProfile;
			this.ConnectionSettingInformation = (ConnectionSetting)node.ConnectionSettingInformation.Clone();
		}

		/// <summary>
		/// True when the other group has the same settings as this one (the servers not compared).
		/// </summary>
		public bool Check(ServerGroupNode node)
		{
			return this.Name == node.Name
				&& this.Type == node.Type
				&& this.Memo == node.Memo
				&& this.GatheringFlag == node.GatheringFlag
				&& this.SysPvFlag == node.SysPvFlag
				&& this.SysPvGroupName == node.SysPvGroupName
				&& this.ReflectIPAddress == node.ReflectIPAddress
				&& this.GetConnectionRule == node.GetConnectionRule
				&& this.SucceedFlag == node.SucceedFlag
				&& this.SysPvMadeFlag == node.SysPvMadeFlag
				&& this.PvmGroupIdentifier == node.PvmGroupIdentifier
				&& this.HasMonitoringProfile == node.HasMonitoringProfile;
		}

		public override Node Copy()
		{
			ServerGroupNode ret = (ServerGroupNode)base.Copy();
			ret.ConnectionSettingInformation = (ConnectionSetting)this.ConnectionSettingInformation.Clone();
			return ret;
		}
	}
}
