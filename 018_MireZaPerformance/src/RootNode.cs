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
		/// Takes the name and settings of another root; the children stay.
		/// </summary>
		public void Set(RootNode node)
		{
			this.ID = node.ID;
			this.Name = node.Name;
			this.Type = node.Type;
			this.ConnectionSettingInformation = (ConnectionSetting)node.ConnectionSettingInformation.Clone();
			this.Configuration = node.Configuration;
		}

		public override Node Copy()
		{
			RootNode ret = (RootNode)base.Copy();
			ret.ConnectionSettingInformation = (ConnectionSetting)this.ConnectionSettingInformation.Clone();
			return ret;
		}
	}
}
