namespace MireZa.Performance
{
	using System.Collections;

	/// <summary>
	/// The service's resource tree as the console changes it: the whole tree (GetSetting), the
	/// root, groups and servers, and the management server's (PVM) resources.
	/// </summary>
	public interface ResourceManagerInterface
	{
		object GetSetting();
		void ChangeRoot(RootNode node);
		void AddServerGroup(ServerGroupNode node, bool fromPvm);
		void RemoveServerGroup(int serverGroupID, bool fromPvm);
		void ChangeServerGroup(int serverGroupID, ServerGroupNode node, bool fromPvm);
		void AddServer(int serverGroupID, ServerNode node, bool fromPvm);
		void MoveServer(int fromServerGroupID, int toServerGroupID, int serverID, bool fromPvm);
		void RemoveServer(int serverGroupID, int serverID, bool fromPvm);
		void ChangeServer(int serverGroupID, int serverID, ServerNode node, bool fromPvm);
		void ReflectPvmResources();
		void GetPvmInformation(string uri);
		IDictionary GetPvmToPfmPathMapping(bool reverse);
		string RootName { get; }
		ServerNode[] RemovedServersForClient { get; }
		ServerGroupNode ServerGroupNode(int serverGroupID);
		ServerNode ServerNode(int serverID);
	}
}
