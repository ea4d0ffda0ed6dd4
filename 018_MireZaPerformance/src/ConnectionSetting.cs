namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The accounts of one RM_ConnectionSetting row: the Windows account and the Linux (SSH)
	/// account that the service's gathering reaches a group's or server's machines with.
	/// </summary>
	[Serializable]
	public class ConnectionSetting : ICloneable
	{
		public AccountSetting WindowsAccount = new AccountSetting();
		public AccountSetting LinuxAccount = new AccountSetting();

		public object Clone()
		{
			ConnectionSetting ret = new ConnectionSetting();
			ret.WindowsAccount = (AccountSetting)this.WindowsAccount.Clone();
			ret.LinuxAccount = (AccountSetting)this.LinuxAccount.Clone();
			return ret;
		}

		public void Set(ConnectionSetting setting)
		{
			this.WindowsAccount = (AccountSetting)setting.WindowsAccount.Clone();
			this.LinuxAccount = (AccountSetting)setting.LinuxAccount.Clone();
		}
	}
}
