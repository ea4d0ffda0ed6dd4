/*
 * Wraps one MachineConfiguration model as a structure, adding no members to the base.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A configuration of a machine.</summary>
	public class MachineConfigurationStructure : StructureBase<MachineConfiguration>
	{
		public MachineConfigurationStructure(MachineConfiguration model)
			: base(model)
		{
		}
	}
}
