using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// A machine (VM server or VM) with its hardware inventory (parts group and parts), its operating
	/// system (installed software) and its configurations.
	/// </summary>
	public abstract class MachineStructureBase : StructureBase<Machine>
	{
		protected MachineStructureBase(Machine model)
			: base(model)
		{
			MachineConfigurationCollection = new List<MachineConfigurationStructure>();
		}

		public PartsGroupStructure PartsGroup { get; set; }

		public SoftwareStructure InstalledSoftware { get; set; }

		public List<MachineConfigurationStructure> MachineConfigurationCollection { get; private set; }

		protected override IEnumerable<IStructure> EnumerateLower()
		{
			if (PartsGroup != null)
				foreach (PartsStructure parts in PartsGroup.PartsCollection) yield return parts;
			if (InstalledSoftware != null) yield return InstalledSoftware;
			foreach (MachineConfigurationStructure configuration in MachineConfigurationCollection) yield return configuration;
		}
	}
}
