/*
 * Builds the VM server manager (the hypervisor layer on a machine) together with its virtual
 * switches and VMs. Its upper element is a Machine, linked by setting InstalledMachineId and
 * saving. When Cmdb.Builder.IsOnlyVMServer is set, only switches are processed.
 * disconnectIndividually records managers whose VMs were already recycled one by one. A later
 * update scan of such a manager uses ScanUpdateStructuresWithUndo instead of ScanUpdateStructures.
 * skipUpdateManager keeps the manager entity unchanged while its children are still processed.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM
{
	internal sealed class VMServerManagerBuilder : ManagerBuilderBase<VMServerManagerStructure, Model.Machine>
	{
		// Prop
		private bool skipUpdateManager;

		public bool SkipUpdateManager
		{
			get { return skipUpdateManager; }
			set { skipUpdateManager = value; }
		}

		// Undo
		private HashSet<Guid> disconnectIndividually = new HashSet<Guid>();

		public void DisconnectVMsFromVMManager(VMServerManagerStructure vmServer, Model.Manager vmManager)
		{
			// A server without a manager, or a missing VM manager, is a no-op.
			if (vmServer == null || vmManager == null)
			{
				return;
			}
			foreach (var vm in vmServer.VMCollection)
			{
				Cmdb.Dao.Disconnect(vm.Model, vmManager);
			}
		}

		public sealed override VMServerManagerStructure ReadStructure(Model.Manager model)
		{
			if (model == null)
			{
				return null;
			}
			var vmServer = new VMServerManagerStructure(model);

			// Switch
			foreach (var networkDevice in Cmdb.Dao.NetworkDevice.Enumerate(model))
			{
				var virtualSwitch = Cmdb.Builder.VMServerSwitch.ReadStructure(networkDevice);
				if (virtualSwitch != null)
				{
					vmServer.VirtualSwitchCollection.Add(virtualSwitch);
				}
			}

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return vmServer;
			}

			// VM
			foreach (var machine in Cmdb.Dao.Machine.Enumerate(model))
			{
				var vm = Cmdb.Builder.VM.ReadStructure(machine);
				if (vm != null)
				{
					vmServer.VMCollection.Add(vm);
				}
			}

			// Skipped in VM-server-only mode together with the VM read.
			SetLowerStructuresCommon(model, vmServer);

			return vmServer;
		}

		protected sealed override bool UpdateEntity(Model.Manager target, Model.Manager update)
		{
			if (skipUpdateManager)
			{
				return false;
			}
			return base.UpdateEntity(target, update);
		}

		protected sealed override void ConnectToUpper(VMServerManagerStructure target, Model.Machine upper)
		{
			// The link to the machine is the InstalledMachineId field, saved at once, rather than
			// a connection record.
			target.Model.InstalledMachineId = upper.Identifier;
			Cmdb.Dao.Manager.Update(target.Model);
		}

		protected sealed override void ScanCreateLowerStructures(VMServerManagerStructure create)
		{
			// Switch
			Cmdb.Builder.VMServerSwitch.ScanCreateStructures(create.VirtualSwitchCollection);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			// VM
			RemoveInvalidVM(create.VMCollection);
			Cmdb.Builder.VM.ScanCreateStructures(create.VMCollection);

			ScanCreateLowerStructuresCommon(create);
		}

		protected sealed override void ScanUpdateLowerStructures(VMServerManagerStructure target, VMServerManagerStructure update)
		{
			// Switch
			Cmdb.Builder.VMServerSwitch.ScanUpdateStructures(target.VirtualSwitchCollection, update.VirtualSwitchCollection, target.Model);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			// VM
			RemoveInvalidVM(update.VMCollection);
			// Set by DisconnectVMsAndSendToRecycleBin earlier in the same builder's lifetime.
			if (disconnectIndividually.Contains(target.ElementId))
			{
				Cmdb.Builder.VM.ScanUpdateStructuresWithUndo(target.VMCollection, update.VMCollection, target.Model);
			}
			else
			{
				Cmdb.Builder.VM.ScanUpdateStructures(target.VMCollection, update.VMCollection, target.Model);
			}

			ScanUpdateLowerStructuresCommon(target, update);
		}

		protected sealed override void DisconnectAndSendToRecycleBin(VMServerManagerStructure target, Model.Machine upper)
		{
			// With no VMs, the base handling applies.
			if (target.VMCollection.Count <= 0)
			{
				base.DisconnectAndSendToRecycleBin(target, upper);
				return;
			}

			DisconnectVMsAndSendToRecycleBin(target);

			// request が起こったので VMManager を Migrate
			Cmdb.Request(target.ElementId, target.Model, () => Disconnect(target, upper));
			Cmdb.RecycleBin.Send(target);
		}

		public void DisconnectVMsAndSendToRecycleBin(VMServerManagerStructure vms)
		{
			foreach (var vm in vms.VMCollection)
			{
				Cmdb.Builder.VM.DisconnectVMAndSendToRecycleBin(vm, vms.Model);
			}
			// Marks the manager so later update scans use the undo-aware VM path.
			disconnectIndividually.Add(vms.ElementId);
		}

		protected sealed override void CreateLowerStructures(VMServerManagerStructure create, Model.Machine upper)
		{
			// Switch
			Cmdb.Builder.VMServerSwitch.CreateStructures(create.VirtualSwitchCollection, create.Model);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			// VM
			Cmdb.Builder.VM.CreateStructures(create.VMCollection, create.Model);

			CreateLowerStructuresCommon(create);
		}

		protected sealed override void DeleteLowerStructures(VMServerManagerStructure target)
		{
			// Switch
			Cmdb.Builder.VMServerSwitch.DeleteStructures(target.VirtualSwitchCollection);

			// VM
			Cmdb.Builder.VM.DeleteStructures(target.VMCollection);

			DeleteLowerStructuresCommon(target);
		}

		protected sealed override void UpdateLowerStructures(VMServerManagerStructure target, VMServerManagerStructure update, Model.Machine upper)
		{
			// Switch
			Cmdb.Builder.VMServerSwitch.UpdateStructures(target.VirtualSwitchCollection, update.VirtualSwitchCollection, target.Model, true);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			// VM
			Cmdb.Builder.VM.UpdateStructures(target.VMCollection, update.VMCollection, target.Model, true);

			UpdateLowerStructuresCommon(target, update);
		}

		protected sealed override void PrepareDeleteFromRecycleBin(VMServerManagerStructure target)
		{
			// Empties only the in-memory VM list; stored VMs are not touched here.
			target.VMCollection.Clear();
		}

		public sealed override void CleanupInUse(VMServerManagerStructure target)
		{
			if (target == null)
			{
				return;
			}

			// Switches are removed even in VM-server-only mode; VMs and the base cleanup are
			// skipped in that mode.
			Cmdb.Builder.VMServerSwitch.DeleteStructures(target.VirtualSwitchCollection, target.Model);

			if (Cmdb.Builder.IsOnlyVMServer)
			{
				return;
			}

			Cmdb.Builder.VM.DeleteStructures(target.VMCollection, target.Model);
			base.CleanupInUse(target);
		}

		protected sealed override bool CheckDeleteTargetInUse(VMServerManagerStructure target)
		{
			// Returning true keeps the manager from being deleted while its VMs are not being
			// processed.
			if (Cmdb.Builder.IsOnlyVMServer)
			{
				// 物理サーバに VMManager はあり得るが
				// VMManager 構成要素はないため InUse 扱いしている。
				return true;
			}

			var inUse = base.CheckDeleteTargetInUse(target);
			foreach (var vm in target.VMCollection)
			{
				inUse |= Cmdb.Builder.VM.IsDeleteTargetInUse(vm);
			}
			return inUse;
		}

		/// <summary>
		/// Any two non-null managers count as the same, so the existing manager is always updated
		/// in place rather than replaced.
		/// </summary>
		public sealed override bool IsSameForUpdate(VMServerManagerStructure s1, VMServerManagerStructure s2)
		{
			if (s1 == null)
			{
				throw new ArgumentNullException("s1");
			}
			if (s2 == null)
			{
				throw new ArgumentNullException("s2");
			}
			return true;
		}

		// 予約状態により仮想マシンを更新対象としない
		private void RemoveInvalidVM(ICollection<VMStructure> vmCollection)
		{
			// Invalid VMs are collected first and removed afterward, because standard collections
			// do not allow removal while they are being enumerated.
			var remove = new List<VMStructure>();
			foreach (var vm in vmCollection)
			{
				if (!Cmdb.Builder.VM.IsValidVM(vm))
				{
					remove.Add(vm);
				}
			}
			foreach (var vm in remove)
			{
				vmCollection.Remove(vm);
			}
		}
	}
}
