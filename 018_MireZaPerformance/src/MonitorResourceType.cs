namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The kind of resource a node of the resource tree stands for, as the management server
	/// (PVM) reports it. Members that differ only in spelling stand for the same value, as do the
	/// names the reflection from PVM gives one kind (a server group, a disk array, a server).
	/// </summary>
	[Serializable]
	public enum MonitorResourceType
	{
		ServerNode = 0,
		SERVER = ServerNode,
		PvmServer = 1,
		Host = PvmServer,
		VM = 2,
		VmNode = VM,
		VMHost = 3,
		VM_HOST = VMHost,
		SERVER_GROUP = 5,
		PvmServerGroup = 6,
		GroupHost = PvmServerGroup,
		ServerGroup = PvmServerGroup,
		VM_GROUP = 7,
		DiskArray = 10,
		GroupDiskArray = DiskArray,
		DiakArray = DiskArray,
		DiskVolume = 11,
		StorageNode = 12,
		ResourcePool = 13,
		ResourcePoolGroup = 14,
		PvmMachine_ = 15,
		DatastoreVm = 16,
		DatastoreOther = 17,
		UnkonwDomU = 18,
		UnknownDom0 = 19,
		SiteGroup = 20,
		Site = 21,
		Controller = 22,
		VmDataStore = 23,
		VmResourcePool = 24
	}
}
