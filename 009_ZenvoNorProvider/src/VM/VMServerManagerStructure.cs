using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A VM server (the hypervisor as a manager), with its virtual switches and its VMs.</summary>
	public class VMServerManagerStructure : StructureBase<Manager>
	{
		public VMServerManagerStructure(Manager model)
			: base(model)
		{
			VirtualSwitchCollection = new List<VMServerSwitchStructure>();
			VMCollection = new List<VMStructure>();
		}

		public List<VMServerSwitchStructure> VirtualSwitchCollection { get; private set; }

		public List<VMStructure> VMCollection { get; private set; }

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			foreach (VMServerSwitchStructure s in VirtualSwitchCollection) yield return s;
			foreach (VMStructure s in VMCollection) yield return s;
		}
	}
}
