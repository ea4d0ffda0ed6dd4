namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The kind of resource a node of the resource tree stands for, as the management server
	/// (PVM) reports it. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum MonitorResourceType
	{
		ServerNode = 0,
		SERVER = ServerNode,
		PvmServer = 1,
		VM = 2,
		VmNode = VM,
		VMHost = 3,
		VM_HOST = VMHost,
		Host = 4,
		SERVER_GROUP = 5,
		PvmServerGroup = 6,
		VM_GROUP = 7,
		GroupHost = 8,
		GroupDiskArray = 9,
		DiskArray = 10,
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
