/*
 * Maps a VM manager's datacenters onto stored physical groups, which are always written with the
 * DataCenter type. The VM server machines inside each datacenter are handed to the VMServerMachine
 * builder. Create and Update first set the shared Cmdb.Builder.VM.DestinationVMManager, because
 * the base work and the lower builders run after it. Delete removes every manager link before the
 * base delete runs with no upper. Two datacenters match by Uuid when both have one, and otherwise
 * by an equal non-empty name.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// Datacenters (physical groups of the type DataCenter) below a VM manager, matched by name, with
	/// the VM servers they hold.
	/// </summary>
	internal sealed class DatacenterBuilder : StructureBuilderBase<PhysicalGroup, DatacenterStructure, Manager>
	{
		public void Create(DatacenterStructure create, Manager vmManager)
		{
			// This must be set before CreateWork, so that the builders it calls see this manager
			// as the destination.
			Cmdb.Builder.VM.DestinationVMManager = vmManager;
			CreateWork(create, vmManager);
		}

		public void Delete(PhysicalGroup datacenter, bool deleteInUse)
		{
			// Every manager link is removed here, which is why DeleteWork can be given a null
			// upper.
			foreach (Manager vmManager in Cmdb.Dao.Manager.Enumerate(datacenter))
				Cmdb.Dao.Disconnect(datacenter, vmManager);
			DeleteWork(ReadStructure(datacenter), null, deleteInUse);
		}

		public void Update(PhysicalGroup datacenter, DatacenterStructure update, Manager vmManager)
		{
			Cmdb.Builder.VM.DestinationVMManager = vmManager;
			PhysicalGroup read = Cmdb.Dao.PhysicalGroup.Read(datacenter.Identifier);
			// A datacenter that is no longer stored is skipped without error.
			if (read == null) return;
			// The manager's identifier goes onto the incoming structure before it is compared with
			// the stored one.
			update.NoteManagerId(vmManager.Identifier);
			UpdateWork(ReadStructure(read), update);
		}

		public override DatacenterStructure ReadStructure(PhysicalGroup model)
		{
			if (model == null) return null;
			DatacenterStructure datacenter = new DatacenterStructure(model);
			foreach (Machine machine in Cmdb.Dao.Machine.Enumerate(model))
			{
				// Machines that are not VM servers are left out, and a VM server whose structure
				// reads back as null is dropped as well.
				if (!IsVMServer(machine)) continue;
				VMServerMachineStructure vmServer = Cmdb.Builder.VMServerMachine.ReadStructure(machine);
				if (vmServer != null) datacenter.VMServerMachineCollection.Add(vmServer);
			}
			return datacenter;
		}

		protected override void CreateEntity(PhysicalGroup model)
		{
			// The DataCenter type is forced here, whatever type the caller set.
			model.Type = PhysicalGroupType.DataCenter;
			Cmdb.Dao.PhysicalGroup.Create(model);
		}

		protected override void DeleteEntity(PhysicalGroup model)
		{
			Cmdb.Dao.PhysicalGroup.Delete(model);
		}

		protected override bool ExistsEntity(PhysicalGroup model)
		{
			return Cmdb.Dao.PhysicalGroup.Read(model.Identifier) != null;
		}

		protected override bool UpdateEntity(PhysicalGroup target, PhysicalGroup update)
		{
			PhysicalGroup current = Cmdb.Dao.PhysicalGroup.Read(target.Identifier);
			if (current == null) return false;
			bool changed = RefreshExtendedParameters(current, update);
			// The rename happens only when the stored name still equals the target's name and the
			// new name is non-empty and different. Example: stored "DC1", target "DC1", update
			// "DC-East" renames the group. Stored "Lab" with target "DC1" keeps "Lab".
			if (current.Name == target.Name && !IsEmpty(update.Name) && current.Name != update.Name)
			{
				current.Name = update.Name;
				changed = true;
			}
			// A Uuid is filled in only when none is stored; an existing Uuid is never overwritten.
			if (current.Uuid == Guid.Empty && update.Uuid != Guid.Empty)
			{
				current.Uuid = update.Uuid;
				changed = true;
			}
			// The record is written back only when the extended parameters, the name or the Uuid
			// changed, and the return value reports that.
			if (changed) Cmdb.Dao.PhysicalGroup.Update(current);
			return changed;
		}

		protected override void ConnectToUpper(DatacenterStructure target, Manager upper)
		{
			Cmdb.Dao.Connect(target.Model, upper);
		}

		protected override void DisconnectFromUpper(DatacenterStructure target, Manager upper)
		{
			Cmdb.Dao.Disconnect(target.Model, upper);
		}

		protected override void ScanCreateLowerStructures(DatacenterStructure create)
		{
			foreach (VMServerMachineStructure vmServer in create.VMServerMachineCollection)
			{
				// Under a managed datacenter, each VM server is marked managed before the
				// VMServerMachine scan sees it.
				if (create.Model.ManagedStatus == ManagedStatus.Managed) Cmdb.Builder.VMServerMachine.SetManaged(vmServer);
			}
			Cmdb.Builder.VMServerMachine.ScanCreateStructures(create.VMServerMachineCollection);
		}

		protected override void ScanUpdateLowerStructures(DatacenterStructure target, DatacenterStructure update)
		{
			// The managed status is taken from the stored target, not the update, and is applied
			// to the incoming VM servers.
			if (target.Model.ManagedStatus == ManagedStatus.Managed)
				foreach (VMServerMachineStructure vmServer in update.VMServerMachineCollection) Cmdb.Builder.VMServerMachine.SetManaged(vmServer);
			Cmdb.Builder.VMServerMachine.ScanUpdateStructures(target.VMServerMachineCollection, update.VMServerMachineCollection, target.Model);
		}

		protected override void CreateLowerStructures(DatacenterStructure create, Manager upper)
		{
			Cmdb.Builder.VMServerMachine.CreateStructures(create.VMServerMachineCollection, create.Model);
		}

		protected override void DeleteLowerStructures(DatacenterStructure target)
		{
			Cmdb.Builder.VMServerMachine.DeleteStructures(target.VMServerMachineCollection, target.Model);
		}

		protected override void UpdateLowerStructures(DatacenterStructure target, DatacenterStructure update, Manager upper)
		{
			Cmdb.Builder.VMServerMachine.UpdateStructures(target.VMServerMachineCollection, update.VMServerMachineCollection, target.Model, true);
		}

		protected override void PrepareDeleteFromRecycleBin(DatacenterStructure target)
		{
			// With this list emptied, DeleteLowerStructures, which works on the same collection,
			// finds no VM servers to delete.
			target.VMServerMachineCollection.Clear();
		}

		protected override bool CheckDeleteTargetInUse(DatacenterStructure target)
		{
			bool inUse = false;
			// The |= operator does not short-circuit, so every VM server is checked. The
			// datacenter counts as in use if any one of them is.
			foreach (VMServerMachineStructure vmServer in target.VMServerMachineCollection)
				inUse |= Cmdb.Builder.VMServerMachine.IsDeleteTargetInUse(vmServer);
			return inUse;
		}

		public override bool IsSameForCreate(PhysicalGroup m, DatacenterStructure s)
		{
			// The base call still runs but its result is discarded: a stored group never counts as
			// the same as an incoming structure during create.
			base.IsSameForCreate(m, s);
			return false;
		}

		public override bool IsSameForCreate(DatacenterStructure s1, DatacenterStructure s2)
		{
			base.IsSameForCreate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		public override bool IsSameForUpdate(DatacenterStructure s1, DatacenterStructure s2)
		{
			base.IsSameForUpdate(s1, s2);
			return IsSame(s1.Model, s2.Model);
		}

		/// <summary>
		/// Uuid decides when both sides have one, so two different Uuids never match even when the
		/// names are equal. If either Uuid is empty, the comparison falls back to an equal,
		/// non-empty name.
		/// </summary>
		private bool IsSame(PhysicalGroup g1, PhysicalGroup g2)
		{
			if (g1.Uuid != Guid.Empty && g2.Uuid != Guid.Empty) return g1.Uuid == g2.Uuid;
			return !IsEmpty(g1.Name) && g1.Name == g2.Name;
		}
	}
}
