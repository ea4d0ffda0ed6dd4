using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>A virtual machine, with the templates (scenarios) it is the master VM of.</summary>
	public class VMStructure : MachineStructureBase
	{
		public VMStructure(Machine model)
			: base(model)
		{
			VMScenarioCollection = new List<Scenario>();
		}

		public List<Scenario> VMScenarioCollection { get; private set; }
	}
}
