/*
 * Runs each CMDB job as one call on the controller's Builder or Dao, and most jobs that change
 * data end with CommitRequests. The create jobs for VM manager, datacenter, VM server and VM, and
 * the three update jobs that set Builder.IsOnlyVMServer, do not call CommitRequests. The delete
 * jobs, the VM update and move, garbage deletion, and the template, VLAN and plain model updates
 * do call it. Template and VLAN jobs write rows and relations directly through Dao, not through a
 * builder. Each of the three update jobs sets Builder.IsOnlyVMServer, and nothing here resets it,
 * so it keeps the last value for whatever job runs next.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The jobs of CmdbUtility, each a run of the builders on this controller.</summary>
	internal sealed partial class CmdbController
	{
		public void CreateVMManager(VMManagerStructure create)
		{
			Builder.VMManager.Create(create);
		}

		public void DeleteVMManager(Manager vmManager, bool deleteInUse)
		{
			Builder.VMManager.Delete(vmManager, deleteInUse);
			CommitRequests();
		}

		public void UpdateVMManager(Manager vmManager, VMManagerStructure update, bool isOnlyVMServer)
		{
			Builder.IsOnlyVMServer = isOnlyVMServer;
			Builder.VMManager.Update(vmManager, update);
		}

		/// <summary>Updates the VM manager's datacenters and VM servers with their virtual switches, not their VMs.</summary>
		public void UpdateNetworks(Manager vmManager, VMManagerStructure update)
		{
			UpdateVMManager(vmManager, update, true);
		}

		public void CreateDatacenter(DatacenterStructure create, Manager vmManager)
		{
			Builder.Datacenter.Create(create, vmManager);
		}

		public void DeleteDatacenter(PhysicalGroup datacenter, bool deleteInUse)
		{
			Builder.Datacenter.Delete(datacenter, deleteInUse);
			CommitRequests();
		}

		public void UpdateDatacenter(PhysicalGroup datacenter, DatacenterStructure update, Manager vmManager, bool isOnlyVMServer)
		{
			Builder.IsOnlyVMServer = isOnlyVMServer;
			Builder.Datacenter.Update(datacenter, update, vmManager);
		}

		public void CreateVMServer(VMServerMachineStructure create, PhysicalGroup datacenter, Manager vmManager)
		{
			Builder.VMServerMachine.Create(create, datacenter, vmManager);
		}

		public void DeleteVMServer(Machine vmServer, Manager vmManager, bool deleteInUse)
		{
			Builder.VMServerMachine.Delete(vmServer, vmManager, deleteInUse);
			CommitRequests();
		}

		public void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, PhysicalGroup dstDatacenter, bool isOnlyVMServer, bool reserveRequest)
		{
			Builder.IsOnlyVMServer = isOnlyVMServer;
			Builder.VMServerMachine.Update(vmServer, update, dstDatacenter, reserveRequest);
		}

		public void CreateVM(VMStructure create, Manager vmServer, Manager vmManager)
		{
			Machine vmServerMachine;
			// The VM server machine that the builder gives back is not used here.
			Builder.VM.Create(create, vmServer, vmManager, out vmServerMachine);
		}

		public void DeleteVM(Machine vm, bool deleteInUse)
		{
			Builder.VM.Delete(vm, deleteInUse);
			CommitRequests();
		}

		public void UpdateVM(Machine vm, VMStructure update, Manager dstVMServer, bool reserveRequest)
		{
			Machine dstVMServerMachine;
			Builder.VM.Update(vm, update, dstVMServer, reserveRequest, out dstVMServerMachine);
			CommitRequests();
		}

		public void MoveVM(Machine vm, Manager dstVMServer)
		{
			Machine dstVMServerMachine;
			Builder.VM.Move(vm, dstVMServer, out dstVMServerMachine);
			CommitRequests();
		}

		public void DeleteGarbageVM(Manager vmManager)
		{
			Builder.VMManager.DeleteGarbageVM(vmManager);
			CommitRequests();
		}

		/// <summary>Registers the template under the manager, with the custom profile it deploys with.</summary>
		public void CreateTemplate(Scenario template, CustomProfile customProfile, Manager manager)
		{
			// The status is set before Create, so the new row is written with it.
			template.ManagedStatus = ManagedStatus.Managed;
			Dao.Scenario.Create(template);
			// The template is the lower side, so the row goes into TBL_ManagerRelation; the custom
			// profile is then related below the template, in TBL_ScenarioRelation.
			Dao.Connect(template, manager);
			if (customProfile != null) Dao.Connect(customProfile, template);
			CommitRequests();
		}

		public void CreateTemplate(Scenario template, CustomProfile customProfile, Machine masterVM, Manager manager)
		{
			// GetMasterMachine reads the master VM back through this MachineId.
			template.MachineId = masterVM.Identifier;
			CreateTemplate(template, customProfile, manager);
		}

		/// <summary>Deletes the template and its images, unless a group uses it and in-use ones are kept.</summary>
		public void DeleteTemplate(Scenario template, bool deleteInUse)
		{
			// When a group uses the template and in-use templates are kept, this returns before
			// any change and without CommitRequests.
			if (!deleteInUse && Builder.Template.IsAssignedToGroup(template)) return;
			// The rows are copied into lists before the loops delete or disconnect, so nothing is
			// removed while its enumeration is still being read; ScenarioImageTable finds a
			// template's images by their ScenarioId.
			foreach (ScenarioImage image in new List<ScenarioImage>(Dao.ScenarioImage.Enumerate(template)))
				Dao.ScenarioImage.Delete(image);
			foreach (Manager manager in new List<Manager>(Dao.Manager.Enumerate(template)))
				Dao.Disconnect(template, manager);
			// The template row goes last, after its images and its manager relations.
			Dao.Scenario.Delete(template);
			CommitRequests();
		}

		public void UpdateTemplate(Scenario template)
		{
			Dao.Scenario.Update(template);
			CommitRequests();
		}

		public void CreateVlan(DeviceVlanStructure create, NetworkDevice vswitch)
		{
			Dao.DeviceVlan.Create(create.Model);
			// The VLAN is related below the virtual switch, in TBL_NetworkDeviceRelation.
			Dao.Connect(create.Model, vswitch);
			CommitRequests();
		}

		public void DeleteVlan(DeviceVlan vlan)
		{
			foreach (NetworkDevice vswitch in new List<NetworkDevice>(Dao.NetworkDevice.Enumerate(vlan)))
				Dao.Disconnect(vlan, vswitch);
			// The VLAN row is deleted only after every relation to a switch is gone.
			Dao.DeviceVlan.Delete(vlan);
			CommitRequests();
		}

		public VMManagerStructure ReadVMManager(Manager vmManager)
		{
			// A read only, so there is nothing to commit.
			return Builder.VMManager.ReadStructure(vmManager);
		}

		public void UpdateManager(Manager manager, bool updatePassword)
		{
			// updatePassword goes to the dao's two-argument Update through ManagerTable.
			Dao.Manager.Update(manager, updatePassword);
			CommitRequests();
		}

		public void UpdatePhysicalGroup(PhysicalGroup physicalGroup)
		{
			Dao.PhysicalGroup.Update(physicalGroup);
			CommitRequests();
		}

		public void UpdateMachine(Machine machine)
		{
			Dao.Machine.Update(machine);
			CommitRequests();
		}

		public void SwitchVMServerStorage(DiskPartition diskPartition, Machine dstVMServer)
		{
			Builder.VMServerMachine.SwitchStorage(diskPartition, dstVMServer);
			CommitRequests();
		}
	}
}
