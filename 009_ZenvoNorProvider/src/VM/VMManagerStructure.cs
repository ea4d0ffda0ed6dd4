using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A VM manager (such as vCenter), with its datacenters and the VMs it manages.</summary>
	public class VMManagerStructure : StructureBase<Manager>
	{
		public VMManagerStructure(Manager model)
			: base(model)
		{
			DatacenterCollection = new List<DatacenterStructure>();
			VMCollection = new List<VMStructure>();
		}

		public List<DatacenterStructure> DatacenterCollection { get; private set; }

		public List<VMStructure> VMCollection { get; private set; }

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			foreach (DatacenterStructure s in DatacenterCollection) yield return s;
		}
	}
}
