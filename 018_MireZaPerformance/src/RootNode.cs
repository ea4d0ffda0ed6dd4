namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The root of the resource tree: the service itself, holding the server groups, with the
	/// service's own connection setting (RM_ServiceSetting.ConnectionID) and its configuration.
	/// </summary>
	[Serializable]
	public class RootNode : GroupNode
	{
		public ConnectionSetting ConnectionSettingInformation = new ConnectionSetting();
		public ServiceConfiguration Configuration;

		/// <summary>
		/// Takes the name, settings and groups of another root (the console takes the whole tree
		/// the service sends this way); the groups move to this root.
		/// </summary>
		public void Set(RootNode node)
		{
			this.ID = node.ID;
			this.Name = node.Name;
			this.Type = node.Type;
			this.ConnectionSettingInformation = (ConnectionSetting)node.ConnectionSettingInformation.Clone();
			this.Configuration = node.Configuration;
			foreach (Node child in this.Nodes)
				this.Remove(child);
			foreach (Node child in node.Nodes)
				this.Add(child);
		}

		public override Node Copy()
		{
			RootNode ret = (RootNode)base.Copy();
			ret.ConnectionSettingInformation = (ConnectionSetting)this.ConnectionSettingInformation.Clone();
			return ret;
		}
	}
}
