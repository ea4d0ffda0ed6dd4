namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The operating system or platform of a monitored server (RM_Server.OSType); it picks the
	/// gathering instance, the access provider and the data analyzer. Members that differ only in
	/// spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum OSType
	{
		Unknown = 0,
		Windows = 1,
		WIN = Windows,
		WindowsServer = Windows,
		Linux = 2,
		LINUX = Linux,
		OSTYPE_LINUX = Linux,
		Solaris = 3,
		AIX = 4,
		HPUX = 5,
		Other = 6,
		VMware = 7,
		VWR = VMware,
		OSTYPE_VM = VMware,
		Esx = 8,
		Xen = 9,
		XEN = Xen,
		LinuxKvm = 10,
		Hypervisor = 11,
		PhysicalHyperVServer = 12,
		Windows_HyperV = 13,
		Windows_OnVM = 14,
		Windows_OnPhysical = 15,
		PvmVMWare = 16,
		SANOS_Linux = 17,
		SDS = 18,
		UNKNOWN_CHECK_HOST = 19,
		VSM_WIN = 20,
		VSM_ESX = 21,
		VSM_XEN = 22,
		HOST_LINUX = 23,
		HOST_WIN = 24
	}
}
