namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How a performance indicator's value is fetched (the provider of a custom indicator).
	/// Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum ProviderType
	{
		Windows = 0,
		Win_Access_Provider = Windows,
		WMI = 1,
		CIM = 2,
		WQL = 3,
		SSH = 4,
		Shell = 5,
		SCRIPT = 6,
		CpiProvider = SCRIPT,
		PROVIDER_TYPE_CUSTOM = SCRIPT,
		ESX_Access_Provider = 7,
		ESXiHost = ESX_Access_Provider,
		VIM_Access_Provider = 8,
		VIMSERVICE = VIM_Access_Provider,
		ESXiGuest = 9,
		VimCpm = 10,
		HttpPerfService = 11,
		SNMP = 12,
		XENAPI = 13
	}
}
