namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The VM manager or host server that a virtual server's data is gathered through: its name,
	/// address, kind, identifiers at the management server, and the account it is reached with.
	/// </summary>
	[Serializable]
	public class VMManagerDetail
	{
		public string ManagerName = "";
		public string VMServerName = "";
		public string VMServerIp = "";
		public OSType VMServerType = OSType.Unknown;
		public Guid VMServerIdentifier = Guid.Empty;
		public Guid VMServerHostIdentifier = Guid.Empty;
		public AccountSetting VMServerAccount = new AccountSetting();

		public VMManagerDetail Copy()
		{
			VMManagerDetail ret = (VMManagerDetail)this.MemberwiseClone();
			ret.VMServerAccount = (AccountSetting)this.VMServerAccount.Clone();
			return ret;
		}

		public string DebugString()
		{
			return string.Format("[ManagerName:{0}] [VMServerName:{1}] [VMServerIp:{2}] [VMServerType:{3}] [VMServerIdentifier:{4}] [VMServerHostIdentifier:{5}]",
				ManagerName, VMServerName, VMServerIp, VMServerType, VMServerIdentifier, VMServerHostIdentifier);
		}
	}
}
