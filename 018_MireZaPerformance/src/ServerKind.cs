namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// What a monitored server is to the management server: a plain server, a virtual machine, a VM
	/// host or a VM manager. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum ServerKind
	{
		Server = 0,
		SERVER = Server,
		VirtualServer = 1,
		SERVER_KIND_VM = VirtualServer,
		HostServer = 2,
		VMServer = HostServer,
		PhysicalVMServer = 3,
		VMMANAGER = 4,
		Resource = 5
	}
}
