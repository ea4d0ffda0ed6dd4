using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The machine of a VM server (a hypervisor host), with the VM server (manager) that runs on it.</summary>
	public class VMServerMachineStructure : MachineStructureBase
	{
		public VMServerMachineStructure(Machine model)
			: base(model)
		{
		}

		public VMServerManagerStructure VMServerManager { get; set; }

		/// <summary>The datacenter this VM server is collected in.</summary>
		public Guid DatacenterId { get; private set; }

		public void NoteDatacenterId(Guid datacenterId)
		{
			DatacenterId = datacenterId;
		}

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			foreach (IStructure s in base.EnumerateLower()) yield return s;
			if (VMServerManager != null) yield return VMServerManager;
		}
	}
}
