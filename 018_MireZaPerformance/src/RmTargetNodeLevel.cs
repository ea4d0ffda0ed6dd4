namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The level of a node in the resource tree (root, server group, server) that a collect or
	/// threshold target is set on. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum RmTargetNodeLevel
	{
		Root = 0,
		RootNode = Root,
		All = Root,
		ServerGroup = 1,
		Group = ServerGroup,
		GROUP = ServerGroup,
		SERVER_GROUP = ServerGroup,
		Server = 2,
		ServerNode = Server,
		SERVER = Server,
		NODE = Server,
		HOST = 3,
		MyServer = 4,
		ManagementServer = 5,
		Region = 6,
		OTHER_THAN_MONITORING_GROUP = 7,
		NONE = 8
	}
}
