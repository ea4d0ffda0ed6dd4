using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The operating system installed on a machine.</summary>
	public class SoftwareStructure : StructureBase<InstalledSoftware>
	{
		public SoftwareStructure(InstalledSoftware model)
			: base(model)
		{
		}
	}
}
