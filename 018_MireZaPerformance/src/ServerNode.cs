namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A monitored server in the resource tree (RM_Server); its Weight counts in the weighted
	/// averages that CalcStatisticalData computes over a group's servers. A server made from the
	/// management server carries its PVM identifiers, kind, summary and VM manager.
	/// </summary>
	[Serializable]
	public class ServerNode : Node
	{
		public float Weight = 1;
		public string Memo = "";
		public RmGathering GatheringFlag = RmGathering.ON;
		public RmGathering GatheringStatus = RmGathering.None;
		public RmServerStatus Status = RmServerStatus.Gathering;
		public RmThresholdStatus ThreStatus = RmThresholdStatus.Normal;
		public int OSID;
		public OSType OSType = OSType.Unknown;
		public string IPAddress = "";
		public AcquireConnectionSettingRule GetConnectionRule = AcquireConnectionSettingRule.None;
		// A server follows its group's collect settings unless it is given its own.
		public bool SucceedFlag = true;
		public bool SysPvMadeFlag;
		public bool PVMFlag;
		public Guid Identifier = Guid.Empty;
		public Guid PvmHostIdentifier = Guid.Empty;
		public ServerKind ServerKind = ServerKind.Server;
		public string VMUUID = "";
		public Dictionary<string, string> Summary = new Dictionary<string, string>();
		public VMManagerDetail VMManagerDetail = new VMManagerDetail();
		public ConnectionSetting ConnectionSettingInformation = new ConnectionSetting();

		/// <summary>
		/// Takes the settings of another server; the ID and the parent stay.
		/// </summary>
		public void Set(ServerNode node)
		{
			this.Name = node.Name;
			this.Type = node.Type;
			this.Weight = node.Weight;
			this.Memo = node.Memo;
			this.GatheringFlag = node.GatheringFlag;
			this.GatheringStatus = node.GatheringStatus;
			this.Status = node.Status;
			this.ThreStatus = node.ThreStatus;
			this.OSID = node.OSID;
			this.OSType = node.OSType;
			this.IPAddress = node.IPAddress;
			this.GetConnectionRule = node.GetConnectionRule;
			this.SucceedFlag = node.SucceedFlag;
			this.SysPvMadeFlag = node.SysPvMadeFlag;
			this.PVMFlag = node.PVMFlag;
			this.Identifier = node.Identifier;
			this.PvmHostIdentifier = node.PvmHostIdentifier;
			this.ServerKind = node.ServerKind;
			this.VMUUID = node.VMUUID;
			this.Summary = new Dictionary<string, string>(node.Summary);
			this.VMManagerDetail = node.VMManagerDetail.Copy();
			this.ConnectionSettingInformation = (ConnectionSetting)node.ConnectionSettingInformation.Clone();
		}

		/// <summary>
		/// True when the other server has the same stored settings as this one.
		/// </summary>
		public bool Check(ServerNode node)
		{
			return this.Name == node.Name
				&& this.Type == node.Type
				&& this.Weight == node.Weight
				&& this.Memo == node.Memo
				&& this.GatheringFlag == node.GatheringFlag
				&& this.OSID == node.OSID
				&& this.OSType == node.OSType
				&& this.IPAddress == node.IPAddress
				&& this.GetConnectionRule == node.GetConnectionRule
				&& this.SucceedFlag == node.SucceedFlag
				&& this.SysPvMadeFlag == node.SysPvMadeFlag
				&& this.PVMFlag == node.PVMFlag
				&& this.PvmHostIdentifier == node.PvmHostIdentifier;
		}

		public override Node Copy()
		{
			ServerNode ret = (ServerNode)base.Copy();
			ret.Summary = new Dictionary<string, string>(this.Summary);
			ret.VMManagerDetail = this.VMManagerDetail.Copy();
			ret.ConnectionSettingInformation = (ConnectionSetting)this.ConnectionSettingInformation.Clone();
			return ret;
		}
	}
}
