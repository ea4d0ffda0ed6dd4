namespace MireZa.Performance
{
	using System;
	using System.Text;

	/// <summary>
	/// A node of the resource monitor's resource tree: the root (the service), a server group or a
	/// server. Its path names the nodes from the root down, separated by PathSeparator, so the
	/// number of parts gives the level: "root", "root\group", "root\group\server".
	/// </summary>
	[Serializable]
	public class Node
	{
		public const char PathSeparator = '\\';

		public int ID;
		public string Name = "";
		public Node Parent;
		public MonitorResourceType Type;

		/// <summary>
		/// The node's path from the root of its tree.
		/// </summary>
		public string Path
		{
			get
			{
				return Parent == null ? Name : Parent.Path + PathSeparator + Name;
			}
		}

		public static string MakePath(params string[] names)
		{
			return string.Join(PathSeparator.ToString(), names);
		}

		public static RmTargetNodeLevel GetLevel(string path)
		{
			string[] folders;
			return GetLevel(path, out folders);
		}

		/// <summary>
		/// The level a path stands for (one part: the root, two: a group, three: a server); folders
		/// receives its parts. Any other number of parts is not a node of the tree.
		/// </summary>
		public static RmTargetNodeLevel GetLevel(string path, out string[] folders)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			folders = path.Split(PathSeparator);
			switch (folders.Length)
			{
				case 1:
					return RmTargetNodeLevel.Root;
				case 2:
					return RmTargetNodeLevel.ServerGroup;
				case 3:
					return RmTargetNodeLevel.Server;
				default:
					throw new ArgumentException(path, "path");
			}
		}

		/// <summary>
		/// The name of the node at the given level on a path; the root's name is the name of the
		/// service's host (ManagementServer, MyServer).
		/// </summary>
		public static string GetNodeName(string path, RmTargetNodeLevel level)
		{
			string[] folders;
			GetLevel(path, out folders);
			switch (level)
			{
				case RmTargetNodeLevel.ServerGroup:
					return folders.Length > 1 ? folders[1] : null;
				case RmTargetNodeLevel.Server:
					return folders.Length > 2 ? folders[2] : null;
				default:
					return folders[0];
			}
		}

		/// <summary>
		/// A copy of the node (of its own values and, for a group, of its children), not attached
		/// to the copied node's parent.
		/// </summary>
		public virtual Node Copy()
		{
			return (Node)this.MemberwiseClone();
		}
	}
}
