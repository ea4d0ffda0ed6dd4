using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A virtual switch (network device) of a VM server.</summary>
	public class VMServerSwitchStructure : StructureBase<NetworkDevice>
	{
		public VMServerSwitchStructure(NetworkDevice model)
			: base(model)
		{
		}
	}
}
