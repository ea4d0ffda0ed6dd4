/*
 * Builds and maintains the stored tree for a VM manager: the datacenters (physical groups) under
 * it and the VMs it holds. Create, Update and Delete prepare state, then hand off to the base
 * CreateWork, UpdateWork and DeleteWork, which call back into the overridden Scan, Create, Update
 * and Delete lower-structure hooks. Create and Update set the shared
 * Cmdb.Builder.VM.DestinationVMManager first, so VM servers registered during the run can find
 * their manager. When Cmdb.Builder.IsOnlyVMServer is set, only datacenters are processed and every
 * VM step is skipped. GetVMStructures indexes the VMs reachable through datacenter, VM server
 * machine and VM server manager.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM
{
	internal sealed class VMManagerBuilder : ManagerBuilderBase<VMManagerStructure, Model.Manager>
	{
		public void Create(VMManagerStructure create)
		{
			// VMServer の登録時に対象 VMManager を特定するために見ている。
			Cmdb.Builder.VM.DestinationVMManager = create.Model;
			// Null is passed as the upper element because a VM manager has no parent here.
			CreateWork(create, null);
		}

		public void Delete(Model.Manager vmManager, bool deleteInUse)
		{
			DeleteWork(ReadStructure(vmManager), null, deleteInUse);
		}

		public void Update(Model.Manager vmManager, VMManagerStructure update)
		{
			// Reserves first, then re-reads the stored record by identifier so the update is
			// compared against stored data. If the record is gone, nothing is updated and
			// DestinationVMManager is left unchanged.
			ReserveWork(vmManager, false);
			var read = Cmdb.Dao.Manager.Read(vmManager.Identifier);
			if (read == null)
			{
				return;
			}
			// VMServer の登録時に対象 VMManager を特定するために見ている。
			Cmdb.Builder.VM.DestinationVMManager = read;
			var vmManager_ = ReadStructure(read);
			UpdateWork(vmManager_, update);
		}

		// 壊れた仮想マシンを削除するために必要。
		// fcmdb に残っている仮想マシンのうち、VMServerManager にない物（壊れた物）を削除する
		public void DeleteGarbageVM(Model.Manager vmManager)
		{
			// VMs reached through the manager's VM servers, keyed by Identifier. A VM listed under
			// two servers keeps only the last one seen.
			var found = new Dictionary<Guid, Model.Machine>();
			foreach (var vm in Cmdb.EnumerateVMFromVMServer(vmManager))
			{
				found[vm.Identifier] = vm;
			}
			// Garbage is any VM linked directly to the manager but not reached through a server.
			// For example, direct {A, B, C} and via servers {A, C} gives garbage {B}. Deletion
			// runs only after both enumerations finish.
			var garbage = new List<Model.Machine>();
			foreach (var vm in Cmdb.EnumerateVMDirectly(vmManager))
			{
				if (!found.ContainsKey(vm.Identifier))
				{
					garbage.Add(vm);
				}
			}
			foreach (var vm in garbage)
			{
				// A VM that cannot be reserved is traced and left in place.
				if (!Cmdb.Reserve(vm.Identifier))
				{
					Logger.Cmdb.Trace(Resource.Cmdb_SkipDeleteGarbageVM, vm);
					continue;
				}
				Logger.Cmdb.Trace(Resource.Cmdb_DeleteGarbageVM, vm);
				Cmdb.Builder.VM.Delete(vm, vmManager, false);
			}
		}

		public sealed override VMManagerStructure ReadStructure(Model.Manager model)
		{
			if (model == null)
			{
				return null;
			}
			var vmManager = new VMManagerStructure(model);

			// Physical Group
			foreach (var physicalGroup in Cmdb.Dao.PhysicalGroup.Enumerate(model))
			{
				var datacenter = Cmdb.Builder.Datacenter.ReadStructure(physicalGroup);
				if (datacenter != null)
				{
					vmManager.DatacenterCollection.Add(datacenter);
				}
			}

			// In VM-server-only mode the result has datacenters but an empty VMCollection, and the
			// common lower structures are not set.
			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return vmManager;
			}

			// VM from DB
			// GetVMStructures を使って ReadStructure を省略した方が良い。
			var dict = GetVMStructures(vmManager);

			// VM
			foreach (var machine in Cmdb.Dao.Machine.Enumerate(model))
			{
				if (!IsVM(machine))
				{
					continue;
				}
				VMStructure vm = null;
				// A VM already built under a VM server is reused, so VMCollection and the server
				// subtree hold the same instance. Only VMs not found there are read again.
				dict.TryGetValue(machine.Identifier, out vm);
				if (vm == null)
				{
					vm = Cmdb.Builder.VM.ReadStructure(machine);
					if (vm == null)
					{
						continue;
					}
				}
				vmManager.VMCollection.Add(vm);
			}

			SetLowerStructuresCommon(model, vmManager);

			return vmManager;
		}

		/// <summary>
		/// The manager id is noted on the structure before any child is scanned.
		/// </summary>
		protected sealed override void ScanCreateLowerStructures(VMManagerStructure create)
		{
			// VMManager は新規登録しかあり得ないのでこのタイミングでできる。
			create.NoteManagerId(Guid.NewGuid());

			// Physical Group
			Cmdb.Builder.Datacenter.ScanCreateStructures(create.DatacenterCollection);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			ScanCreateLowerStructuresCommon(create);
		}

		protected sealed override void ScanUpdateLowerStructures(VMManagerStructure target, VMManagerStructure update)
		{
			// VMManager は更新しかあり得ないのでこのタイミングでできる。
			update.NoteManagerId(target.ElementId);

			// Physical Group
			Cmdb.Builder.Datacenter.ScanUpdateStructures(target.DatacenterCollection, update.DatacenterCollection, target.Model);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			ScanUpdateLowerStructuresCommon(target, update);
		}

		protected sealed override void CreateLowerStructures(VMManagerStructure create, Model.Manager upper)
		{
			// 発見した VMServer が対象の VMManager を示すために使われる。
			Cmdb.Request(Guid.Empty, create.Model, () =>
			{
				// Runs as the callback given to Cmdb.Request and returns false.
				create.NoteManagerId(create.ElementId);
				return false;
			});

			// Physical Group
			Cmdb.Builder.Datacenter.CreateStructures(create.DatacenterCollection, create.Model);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			CreateLowerStructuresCommon(create);
		}

		protected sealed override void DeleteLowerStructures(VMManagerStructure target)
		{
			// Physical Group
			Cmdb.Builder.Datacenter.DeleteStructures(target.DatacenterCollection);

			// VM
			Cmdb.Builder.VM.DeleteStructures(target.VMCollection);

			DeleteLowerStructuresCommon(target);
		}

		protected sealed override void UpdateLowerStructures(VMManagerStructure target, VMManagerStructure update, Model.Manager upper)
		{
			// Physical Group
			Cmdb.Builder.Datacenter.UpdateStructures(target.DatacenterCollection, update.DatacenterCollection, target.Model, true);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			// VM
			{
				// Any VM in the stored tree that no VM server in the update still holds is
				// disconnected and sent to the recycle bin. For example, stored {A, B} and updated
				// {A} recycles B.
				var dict = GetVMStructures(update);
				foreach (var vm in target.VMCollection)
				{
					if (!dict.ContainsKey(vm.ElementId))
					{
						Cmdb.Builder.VM.DisconnectVMAndSendToRecycleBin(vm, target.Model);
					}
				}
			}
			UpdateLowerStructuresCommon(target, update);
		}

		protected sealed override bool CheckDeleteTargetInUse(VMManagerStructure target)
		{
			// Uses |= rather than || so every datacenter and VM is still checked after one is
			// found in use.
			var inUse = base.CheckDeleteTargetInUse(target);
			foreach (var datacenter in target.DatacenterCollection)
			{
				inUse |= Cmdb.Builder.Datacenter.IsDeleteTargetInUse(datacenter);
			}
			foreach (var vm in target.VMCollection)
			{
				inUse |= Cmdb.Builder.VM.IsDeleteTargetInUse(vm);
			}
			return inUse;
		}

		/// <summary>
		/// Servers without a VMServerManager add nothing. A repeated ElementId keeps the last VM
		/// seen.
		/// </summary>
		private Dictionary<Guid, VMStructure> GetVMStructures(VMManagerStructure vmm)
		{
			var dict = new Dictionary<Guid, VMStructure>();
			// 物理サーバのリストを構成のベースにしている。
			foreach (var datacenter in vmm.DatacenterCollection)
			{
				foreach (var vmServerMachine in datacenter.VMServerMachineCollection)
				{
					if (vmServerMachine.VMServerManager != null)
					{
						foreach (var vm in vmServerMachine.VMServerManager.VMCollection)
						{
							dict[vm.ElementId] = vm;
						}
					}
				}
			}
			return dict;
		}
	}
}
