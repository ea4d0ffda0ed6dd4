namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Where a group's or server's connection accounts come from (RM_ServerGroup/RM_Server
	/// .GetConnectionRule), as flags: the node type's own setting, the group's connection setting,
	/// and whether the management server's (SysPv) accounts are taken at connection or at start.
	/// </summary>
	[Flags]
	[Serializable]
	public enum AcquireConnectionSettingRule
	{
		None = 0,
		NodeType = 1,
		ConnectionSetting = 2,
		AvailableSysPvAtConnection = 4,
		AvailableSysPvAtBoot = 8,
		AvailableExSetting = 16
	}
}
