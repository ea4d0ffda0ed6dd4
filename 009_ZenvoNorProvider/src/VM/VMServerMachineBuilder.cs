/*
 * Builds VM server machines (hypervisor hosts) under a datacenter, each carrying an optional
 * VMServerManager subtree that is delegated to Cmdb.Builder.VMServerManager. Create and Update set
 * DestinationVMManager, note the manager and datacenter ids, and mark the tree managed when the
 * datacenter is managed, before calling CreateWork or UpdateWork. During scanning, servers whose
 * manager type changed while still in use go into the excluded set. SkipUpdate and ConnectToUpper
 * then consult that set later in the same run. isOnlyManager narrows the work to the manager
 * subtree, and partial-update mode keeps datacenter links and records missing servers instead of
 * disconnecting them.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The excluded set lives for the builder's lifetime. failsIfExcluded is set true by Create and
	/// Update and decides whether ExcludeUpdate throws or only notifies.
	/// </summary>
	internal sealed class VMServerMachineBuilder : MachineBuilderBase<VMServerMachineStructure, Model.PhysicalGroup>
	{
		// Excludes
		private HashSet<Guid> excluded = new HashSet<Guid>();

		// Prop
		private bool isOnlyManager;
		private bool failsIfExcluded;

		public bool IsOnlyManager
		{
			get { return isOnlyManager; }
			set { isOnlyManager = value; }
		}
		protected override bool DisableCreate
		{
			get { return isOnlyManager; }
		}
		protected override bool DisableDelete
		{
			get { return Cmdb.Builder.IsPartialUpdate; }
		}

		public void Create(VMServerMachineStructure create, Model.PhysicalGroup datacenter, Model.Manager vmManager)
		{
			failsIfExcluded = true;
			// 発見した VM が対象の VMManager を示すために使われる。
			Cmdb.Builder.VM.DestinationVMManager = vmManager;
			// 昇格するときに対象の VMManager を検索するために使われる。
			create.NoteManagerId(vmManager.Identifier);
			// 昇格時の対象の Datacenter を見つけるために使われる。
			create.NoteDatacenterId(datacenter.Identifier);
			// Marking happens on the in-memory structure before CreateWork, so the server, its
			// manager and its VMs are created already managed.
			if (IsManaged(datacenter))
			{
				// 発見した VM イメージが健全になる
				SetManaged(create);
			}
			CreateWork(create, datacenter);
		}

		/// <summary>
		/// Only datacenters that contain the given VM manager lose the server. Links to other
		/// datacenters are kept.
		/// </summary>
		public void Delete(Model.Machine vmServer, Model.Manager vmManager, bool deleteInUse)
		{
			foreach (var datacenter in Cmdb.EnumerateDatacenter(vmServer))
			{
				var containsVMManager = false;
				foreach (var host in Cmdb.Dao.Manager.Enumerate(datacenter))
				{
					if (host.Identifier == vmManager.Identifier)
					{
						containsVMManager = true;
						break;
					}
				}
				if (containsVMManager)
				{
					// 管理対象の VMManager に所属する Datacenter からは外す。
					Cmdb.Dao.Disconnect(vmServer, datacenter);
				}
			}

			var vmServer_ = ReadStructure(vmServer);
			DisconnectVMsFromVMManager(vmServer_, vmManager);
			// The structure is read before the VMs are disconnected from the manager, and
			// DeleteWork then runs on that structure.
			DeleteWork(vmServer_, null, deleteInUse);
		}

		public void Update(Model.Machine vmServer, VMServerMachineStructure update, Model.PhysicalGroup dstDatacenter, bool reserveRequest)
		{
			failsIfExcluded = true;
			ReserveWork(vmServer, reserveRequest);
			var read = Cmdb.Dao.Machine.Read(vmServer.Identifier);
			if (read == null)
			{
				return;
			}
			var target = ReadStructure(read);

			var srcDatacenter = Cmdb.GetDatacenter(vmServer);
			// Uses the destination datacenter if given, otherwise the current one. For example,
			// dst null and src D1 gives D1.
			var datacenter = dstDatacenter != null ? dstDatacenter : (srcDatacenter != null ? srcDatacenter : null);
			var managerId = Guid.Empty;
			var datacenterId = Guid.Empty;
			if (datacenter != null)
			{
				// VM の昇格時に対象の VMManager を検索するために使われる。
				var vmManager = Cmdb.GetVMManager(datacenter);
				if (vmManager != null)
				{
					// 発見した VM が対象の VMManager を示すために使われる。
					Cmdb.Builder.VM.DestinationVMManager = vmManager;
					managerId = vmManager.Identifier;
				}
				// VM の昇格時の対象の Datacenter を見つけるために使われる。
				datacenterId = datacenter.Identifier;
				// 発見した VM イメージが健全になる
				if (IsManaged(datacenter))
				{
					SetManaged(update);
				}
			}
			// With no datacenter, or no manager for it, Guid.Empty is noted.
			update.NoteManagerId(managerId);
			update.NoteDatacenterId(datacenterId);

			// The datacenter links are switched before UpdateWork compares the structures.
			SwitchDatacenter(vmServer, dstDatacenter);
			UpdateWork(target, update);
		}

		public void DisconnectVMsFromVMManager(VMServerMachineStructure vmServer, Model.Manager vmManager)
		{
			Cmdb.Builder.VMServerManager.DisconnectVMsFromVMManager(vmServer.VMServerManager, vmManager);
		}

		/// <summary>
		/// Sets the status only on the in-memory models, leaving the data store untouched. A null
		/// VMServerManager leaves just the machine marked.
		/// </summary>
		public void SetManaged(VMServerMachineStructure vmServer)
		{
			vmServer.Model.ManagedStatus = ManagedStatus.Managed;
			if (vmServer.VMServerManager == null)
			{
				return;
			}
			vmServer.VMServerManager.Model.ManagedStatus = ManagedStatus.Managed;
			foreach (var vm in vmServer.VMServerManager.VMCollection)
			{
				vm.Model.ManagedStatus = ManagedStatus.Managed;
			}
		}

		private bool IsManaged(Model.PhysicalGroup datacenter)
		{
			return datacenter.ManagedStatus == ManagedStatus.Managed;
		}

		/// <summary>
		/// Leaves the server connected only to dstDatacenter. For example, linked {A, B} with dst B
		/// disconnects A and adds no new link. A null dst leaves all links as they are.
		/// </summary>
		private void SwitchDatacenter(Model.Machine vmServer, Model.PhysicalGroup dstDatacenter)
		{
			// for partial update
			if (dstDatacenter == null)
			{
				return;
			}

			var found = false;
			foreach (var datacenter in Cmdb.EnumerateDatacenter(vmServer))
			{
				if (datacenter.Identifier == dstDatacenter.Identifier)
				{
					found = true;
				}
				else
				{
					Cmdb.Dao.Disconnect(vmServer, datacenter);
				}
			}
			if (!found)
			{
				Cmdb.Dao.Connect(vmServer, dstDatacenter);
			}
		}

		/// <summary>
		/// Moves the HBA holding the partition from its current parts group to the destination
		/// server's parts group, then saves the partition. If the HBA or either group is missing,
		/// nothing changes.
		/// </summary>
		public void SwitchStorage(Model.DiskPartition diskPartition, Model.Machine dstVMServer)
		{
			// HBA
			var parts = Cmdb.GetHba(diskPartition);
			if (parts == null)
			{
				return;
			}
			var srcPartsGroup = Cmdb.GetPartsGroup(parts);
			if (srcPartsGroup == null)
			{
				return;
			}
			var dstPartsGroup = Cmdb.GetPartsGroup(dstVMServer);
			if (dstPartsGroup == null)
			{
				return;
			}
			Cmdb.Dao.Disconnect(parts, srcPartsGroup);
			Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, parts, srcPartsGroup);
			Cmdb.Dao.Connect(parts, dstPartsGroup);
			Logger.Cmdb.Trace(Resource.Cmdb_Connected, parts, dstPartsGroup);

			Cmdb.Dao.DiskPartition.Update(diskPartition);
			Logger.Cmdb.Trace(Resource.Cmdb_Updated, diskPartition);
		}

		public sealed override VMServerMachineStructure ReadStructure(Model.Machine model)
		{
			if (model == null)
			{
				return null;
			}
			var vmServer = new VMServerMachineStructure(model);

			if (!isOnlyManager)
			{
				SetLowerStructuresCommon(model, vmServer);
			}
			// VMServerManager is read even when isOnlyManager is set, and it may be null.
			vmServer.VMServerManager = Cmdb.Builder.VMServerManager.ReadStructure(Cmdb.GetVMServerManager(model));

			return vmServer;
		}

		protected sealed override bool UpdateEntity(Model.Machine target, Model.Machine update)
		{
			// The machine entity itself is left unchanged when only the manager is processed.
			if (isOnlyManager)
			{
				return false;
			}
			return base.UpdateEntity(target, update);
		}

		protected sealed override void ConnectToUpper(VMServerMachineStructure target, Model.PhysicalGroup upper)
		{
			// 昇格時には直接つなぐ。
			if (target.CreateFlag || Cmdb.RecycleBin.IsRestored(target))
			{
				Cmdb.Dao.Connect(target.Model, upper);
				return;
			}

			// 降格時には変更しない。
			if (excluded.Contains(target.ElementId))
			{
				Logger.Cmdb.Trace(Resource.Cmdb_FakeConnect, target.Model);
				return;
			}

			ConnectToUpperWithDisconnect(target, upper);
		}

		/// <summary>
		/// Same link rule as SwitchDatacenter, but each removed link is also traced.
		/// </summary>
		private void ConnectToUpperWithDisconnect(VMServerMachineStructure target, Model.PhysicalGroup upper)
		{
			var found = false;
			foreach (var datacenter in Cmdb.EnumerateDatacenter(target.Model))
			{
				if (datacenter.Identifier == upper.Identifier)
				{
					found = true;
				}
				else
				{
					Cmdb.Dao.Disconnect(target.Model, datacenter);
					Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, target.Model, datacenter);
				}
			}
			if (!found)
			{
				Cmdb.Dao.Connect(target.Model, upper);
			}
		}

		protected sealed override void DisconnectFromUpper(VMServerMachineStructure target, Model.PhysicalGroup upper)
		{
			// for partial update (VMServer)
			if (Cmdb.Builder.IsPartialUpdate)
			{
				Logger.Cmdb.Trace(Resource.Cmdb_FakeDisconnect, target.Model);
				return;
			}
			Cmdb.Dao.Disconnect(target.Model, upper);
		}

		protected sealed override bool ConnectForUndo(VMServerMachineStructure target, Model.PhysicalGroup upper)
		{
			Cmdb.Dao.Connect(target.Model, upper);
			Logger.Cmdb.Trace(Resource.Cmdb_Connected, target.Model, upper);
			return true;
		}

		protected sealed override void ScanCreateLowerStructures(VMServerMachineStructure create)
		{
			// isOnlyManager skips everything, including the VMServerManager scan.
			if (isOnlyManager)
			{
				return;
			}

			// Capacity
			create.Model.Capacity = Cmdb.DefaultVMServerCapacity;
			ScanCreateLowerStructuresCommon(create, true);

			// VMServerManager
			Cmdb.Builder.VMServerManager.ScanCreateStructure(create.VMServerManager);
		}

		protected sealed override void ScanUpdateLowerStructures(VMServerMachineStructure target, VMServerMachineStructure update)
		{
			// for partial update
			if (ExcludeUpdate(target, update))
			{
				// パブリッククラウドのサーバは触らない
				excluded.Add(target.ElementId);
				return;
			}

			// Capacity
			update.Model.Capacity = Cmdb.DefaultVMServerCapacity;

			if (!isOnlyManager)
			{
				// Parts
				// 昇格時に手動で Parts を繋いだ場合の対応。
				ScanUpdateLowerStructuresCommon(target, update, true);
			}

			// VMServerManager
			if (update.VMServerManager != null)
			{
				// The update's manager is pointed at the existing machine before the manager
				// structures are compared.
				update.VMServerManager.Model.InstalledMachineId = target.Model.Identifier;
			}
			// partial update では空の値のはず
			update.Model.HardwareStatus = target.Model.HardwareStatus;
			Cmdb.Builder.VMServerManager.ScanUpdateStructures(target.VMServerManager, update.VMServerManager, target.Model);
		}

		protected sealed override void DisconnectAndSendToRecycleBin(VMServerMachineStructure target, Model.PhysicalGroup upper)
		{
			// With no manager there are no VMs to detach, so the base handling applies.
			if (target.VMServerManager == null)
			{
				base.DisconnectAndSendToRecycleBin(target, upper);
				return;
			}

			// for partial update
			if (Cmdb.Builder.IsPartialUpdate)
			{
				// In partial update the server is reported as missing and recycled, but its VMs
				// and its datacenter link are left in place.
				Cmdb.Missing[target.ElementId] = string.Format(Resource.Cmdb_PartialUpdate_Missing_VMServer, target.Model.Name, upper.Name);
				Cmdb.RecycleBin.Send(target);
				return;
			}

			// VM は VMServer の下にいるという建前なのでここで先に削除する
			Cmdb.Builder.VMServerManager.DisconnectVMsAndSendToRecycleBin(target.VMServerManager);
			// VMs are recycled first. The server's own disconnect is handed to Cmdb.Request, then
			// the server is recycled.
			Cmdb.Request(target.ElementId, target.Model, () => Disconnect(target, upper));
			Cmdb.RecycleBin.Send(target);
		}

		// クラウドからのデータ入力で VMServer 以外（フォルダ等）の親が変わったケースが存在する。
		// RVI側ではサポートしないため、特別処理を行う
		public void DisconnectVMServerAndSendToRecycleBin(VMServerMachineStructure vms, Model.PhysicalGroup dc)
		{
			// Public entry point to the same recycle-bin handling used during updates.
			DisconnectAndSendToRecycleBin(vms, dc);
		}

		// for partial update
		private bool ExcludeUpdate(VMServerMachineStructure target, VMServerMachineStructure update)
		{
			// パブリッククラウドのサーバは触らない
			if (target.VMServerManager == null)
			{
				// Returns true only when both sides have a manager, the manager types differ, and
				// the target is in use. For example, type X stored, type Y incoming and in use
				// gives true. In that case Create or Update throws; otherwise the caller is
				// notified and the update is skipped.
				return false;
			}
			if (update.VMServerManager == null)
			{
				return false;
			}
			if (target.VMServerManager.Model.Type == update.VMServerManager.Model.Type)
			{
				return false;
			}
			if (!CheckDeleteTargetInUse(target))
			{
				return false;
			}
			var message = string.Format(Resource.Cmdb_NotUpdatedInUse_VMServerManagerChanged, target.Model.Name, target.VMServerManager.Model.Type, update.Model.Name, update.VMServerManager.Model.Type);
			if (failsIfExcluded)
			{
				throw new CmdbOperationException(message);
			}
			Cmdb.Notify(EventHistoryLevel.None, message);
			return true;
		}

		protected sealed override void CreateLowerStructures(VMServerMachineStructure create, Model.PhysicalGroup upper)
		{
			// A manager is required on create even when isOnlyManager is set.
			if (create.VMServerManager == null)
			{
				throw new ArgumentException("VMServerManager is not set.");
			}

			CreateLowerStructuresCommon(create);

			// VMServerManager
			Cmdb.Builder.VMServerManager.CreateStructure(create.VMServerManager, create.Model);
		}

		protected sealed override void DeleteLowerStructures(VMServerMachineStructure target)
		{
			DeleteLowerStructuresCommon(target);

			// VMServerManager
			Cmdb.Builder.VMServerManager.DeleteStructure(target.VMServerManager);
		}

		protected sealed override void UpdateLowerStructures(VMServerMachineStructure target, VMServerMachineStructure update, Model.PhysicalGroup upper)
		{
			if (update.VMServerManager == null)
			{
				throw new ArgumentException("VMServerManager is not set.");
			}

			// With isOnlyManager only the manager subtree is updated.
			if (!isOnlyManager)
			{
				UpdateLowerStructuresCommon(target, update);
			}

			// VMServerManager
			Cmdb.Builder.VMServerManager.UpdateStructures(target.VMServerManager, update.VMServerManager, target.Model, true);
		}

		protected sealed override bool SkipUpdate(VMServerMachineStructure target, VMServerMachineStructure update)
		{
			return excluded.Contains(target.ElementId);
		}

		/// <summary>
		/// Empties only the in-memory VM list before deletion from the recycle bin.
		/// </summary>
		protected sealed override void PrepareDeleteFromRecycleBin(VMServerMachineStructure target)
		{
			if (target.VMServerManager == null)
			{
				return;
			}
			target.VMServerManager.VMCollection.Clear();
		}

		public sealed override void CleanupNotDeletable(VMServerMachineStructure target)
		{
			if (target == null)
			{
				return;
			}
			// A server still linked to a datacenter is left as it is.
			if (IsRelatedToDatacenter(target.Model))
			{
				return;
			}

			base.CleanupNotDeletable(target);

			// VMServerManager
			Cmdb.Builder.VMServerManager.DeleteStructure(target.VMServerManager, target.Model);

			var read = Cmdb.Dao.Machine.Read(target.Model.Identifier);
			if (read == null)
			{
				return;
			}
			// Clears only the virtualization type bits and keeps the rest. For example,
			// Hypervisor|X becomes X.
			read.Type &= ~(MachineType.Hypervisor | MachineType.VirtualSwitch | MachineType.VirtualMachine);
			// Lost is added only when the running server group is Uncategorized.
			if (IsDeleteTargetLost(read))
			{
				read.ManagedSubStatus |= ManagedSubStatus.Lost;
			}
			Cmdb.Dao.Machine.Update(read);
		}

		public sealed override void CleanupInUse(VMServerMachineStructure target)
		{
			if (target == null)
			{
				return;
			}
			// Only the manager subtree is cleaned; the machine is left as it is.
			Cmdb.Builder.VMServerManager.CleanupInUse(target.VMServerManager);
		}

		protected sealed override bool CheckDeleteTargetInUse(VMServerMachineStructure target)
		{
			var inUse = base.CheckDeleteTargetInUse(target);
			if (target.VMServerManager != null)
			{
				inUse |= Cmdb.Builder.VMServerManager.IsDeleteTargetInUse(target.VMServerManager);
			}
			return inUse;
		}

		protected sealed override bool IsDeleteTargetLost(Model.Machine model)
		{
			// A server with no running server group is never treated as lost.
			var serverGroup = Cmdb.Dao.ServerGroup.GetRunning(model);
			if (serverGroup == null)
			{
				return false;
			}
			return serverGroup.Type == ServerGroupType.Uncategorized;
		}

		protected sealed override void NotifyInUse(VMServerMachineStructure target, bool isLost)
		{
			if (!isLost)
			{
				return;
			}
			Cmdb.Notify(EventHistoryLevel.None, Resource.Cmdb_NotDeletedLost_VMServer, target.Model.Name);
		}

		protected sealed override IEnumerable<Model.Machine> EnumerateExisting()
		{
			// With isOnlyManager no existing machines are returned, so none are matched or treated
			// as missing.
			if (isOnlyManager)
			{
				return new Model.Machine[0];
			}
			return base.EnumerateExisting();
		}
	}
}
