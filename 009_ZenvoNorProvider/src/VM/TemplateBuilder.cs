using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The templates (scenarios) of the VM managers and VM servers.</summary>
	internal sealed class TemplateBuilder : ICmdbControllerHolder
	{
		public CmdbController Cmdb { get; set; }

		/// <summary>A template is assigned to a group when a server group is related to it.</summary>
		public bool IsAssignedToGroup(Scenario template)
		{
			foreach (ServerGroup group in Cmdb.Dao.ServerGroup.Enumerate(template)) return true;
			return false;
		}
	}
}
