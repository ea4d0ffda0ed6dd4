namespace MireZa.Performance
{
	/// <summary>
	/// The rules under which a node carries accounts of its own that the console encodes before
	/// sending: its own setting (SelfSetting, the dialog's AvailableExSetting) or a setting given
	/// for each node (ChildNodeSetting, the ConnectionSetting that nodes made from the management
	/// server get).
	/// </summary>
	public static class ConnectionRule
	{
		public const AcquireConnectionSettingRule SelfSetting = AcquireConnectionSettingRule.AvailableExSetting;
		public const AcquireConnectionSettingRule ChildNodeSetting = AcquireConnectionSettingRule.ConnectionSetting;
	}
}
