namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The operating system or platform of a monitored server (RM_Server.OSType); it picks the
	/// gathering instance, the access provider and the data analyzer. Members that differ only in
	/// spelling stand for the same value, as do the names the reflection from PVM gives a host of
	/// that OS or platform (HOST_LINUX is gathered as LINUX, over SSH).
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
		VSM_ESX = VMware,
		VSM_XEN = Xen,
		HOST_LINUX = Linux,
		HOST_WIN = Windows
	}
}
