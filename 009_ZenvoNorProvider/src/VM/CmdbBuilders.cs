namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The builders of one CMDB controller, all on it: whether only the VM servers (not their VMs) are
	/// updated, and whether an update covers only a part of a manager's structures (what it misses is
	/// noted, not deleted).
	/// </summary>
	internal sealed class CmdbBuilders
	{
		public CmdbBuilders(CmdbController cmdb)
		{
			VMManager = new VMManagerBuilder { Cmdb = cmdb };
			Datacenter = new DatacenterBuilder { Cmdb = cmdb };
			VMServerMachine = new VMServerMachineBuilder { Cmdb = cmdb };
			VMServerManager = new VMServerManagerBuilder { Cmdb = cmdb };
			VMServerSwitch = new VMServerSwitchBuilder { Cmdb = cmdb };
			VM = new VMBuilder { Cmdb = cmdb };
			Parts = new PartsBuilder { Cmdb = cmdb };
			Software = new SoftwareBuilder { Cmdb = cmdb };
			MachineConfiguration = new MachineConfigurationBuilder { Cmdb = cmdb };
			Template = new TemplateBuilder { Cmdb = cmdb };
		}

		public VMManagerBuilder VMManager { get; private set; }
		public DatacenterBuilder Datacenter { get; private set; }
		public VMServerMachineBuilder VMServerMachine { get; private set; }
		public VMServerManagerBuilder VMServerManager { get; private set; }
		public VMServerSwitchBuilder VMServerSwitch { get; private set; }
		public VMBuilder VM { get; private set; }
		public PartsBuilder Parts { get; private set; }
		public SoftwareBuilder Software { get; private set; }
		public MachineConfigurationBuilder MachineConfiguration { get; private set; }
		public TemplateBuilder Template { get; private set; }

		public bool IsOnlyVMServer { get; set; }

		public bool IsPartialUpdate { get; set; }

		/// <summary>Matches the structures to create with the recycle bin and the stored ones, uppers first.</summary>
		public void SearchSameStructure()
		{
			VMManager.SearchSameStructure();
			Datacenter.SearchSameStructure();
			VMServerMachine.SearchSameStructure();
			VMServerManager.SearchSameStructure();
			VMServerSwitch.SearchSameStructure();
			VM.SearchSameStructure();
			Parts.SearchSameStructure();
			Software.SearchSameStructure();
			MachineConfiguration.SearchSameStructure();
		}

		public void DeleteStructuresFromRecycleBin()
		{
			VMManager.DeleteStructuresFromRecycleBin();
			Datacenter.DeleteStructuresFromRecycleBin();
			VMServerMachine.DeleteStructuresFromRecycleBin();
			VMServerManager.DeleteStructuresFromRecycleBin();
			VMServerSwitch.DeleteStructuresFromRecycleBin();
			VM.DeleteStructuresFromRecycleBin();
			Parts.DeleteStructuresFromRecycleBin();
			Software.DeleteStructuresFromRecycleBin();
			MachineConfiguration.DeleteStructuresFromRecycleBin();
		}
	}
}
