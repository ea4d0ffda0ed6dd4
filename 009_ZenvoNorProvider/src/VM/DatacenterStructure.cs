using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A datacenter (physical group) of a VM manager, with its VM servers.</summary>
	public class DatacenterStructure : StructureBase<PhysicalGroup>
	{
		public DatacenterStructure(PhysicalGroup model)
			: base(model)
		{
			VMServerMachineCollection = new List<VMServerMachineStructure>();
		}

		public List<VMServerMachineStructure> VMServerMachineCollection { get; private set; }

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			foreach (VMServerMachineStructure s in VMServerMachineCollection) yield return s;
		}
	}
}
