/*
 * Keeps the stored records of virtual machines in step with the VM servers and VM managers that
 * host them. ReadStructure loads a machine into a VMStructure together with its scenarios, and the
 * public Create, Update, Delete and Move entry points hand that structure to the base work
 * routines, which call back into the sealed overrides here to connect, disconnect and commit lower
 * structures. Links are kept consistent by dropping other VM-server and VM-manager links before
 * adding the wanted one, and by moving the VM's scenarios to the same server. destinationVMManager
 * is state shared between calls: it must be set, by Create or the property, before the create or
 * update steps run if those steps are to link the VM to that manager. In-use checks and the
 * Cleanup methods decide whether a VM that cannot be deleted is kept, marked Pending or reduced to
 * a bare virtual machine record.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement.AccessControl;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// VM構成情報抽象クラス
	/// </summary>
	internal sealed class VMBuilder : MachineBuilderBase<VMStructure, Manager>
	{
		//
		// フィールド
		//
		private const MachineSubType vmSubTypes = 
			MachineSubType.Primary |
			MachineSubType.Garbage |
			MachineSubType.Vendor_Omega_1 |
			MachineSubType.Vendor_Omega;

		/// <summary>
		/// Target VM manager, set by Create or the DestinationVMManager setter and kept on this
		/// instance. When it is non-null, CreateLowerStructures queues a link to it, and
		/// UpdateLowerStructures does the same for outer targets only.
		/// </summary>
		private Manager destinationVMManager;

		//
		// プロパティ
		//

		protected override bool DisableDelete
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 差分同期中状態では削除を抑止する
			get
			{
				// The same partial-update flag makes ConnectToUpper remove entries from
				// Cmdb.Missing and makes DisconnectFromUpper add them.
				return Cmdb.Builder.IsPartialUpdate;
			}
		}

		/// <summary>
		/// Setting this changes what later create and update steps on this instance connect to,
		/// because they read the same field.
		/// </summary>
		public Manager DestinationVMManager
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 移動先VMマネージャー
			// 
			// get
			get
			{
				return destinationVMManager;
			}
			// set
			set
			{
				destinationVMManager = value;
			}
		}

		//
		// public メソッド
		//

		public void Create(
			VMStructure create,
			Manager vmServer,
			Manager vmManager,
			out Machine vmServerMachine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMをオーケストレーションマネージャー傘下に作成する
			// 引数 :
			//       -
			destinationVMManager = vmManager;
			// The out value is looked up before any work starts, so the caller receives it even
			// though the VM itself is created by CreateWork.
			vmServerMachine = Cmdb.GetVMServerMachine(vmServer);

			// destinationVMManager was assigned first so that it is already set when
			// CreateLowerStructures reads it; the manager id is noted on the structure before
			// CreateWork runs.
			create.NoteManagerId(vmManager.Identifier);
			CreateWork(create, vmServer);
		}


		public void Delete(Machine vm, bool deleteInUse)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMを削除をオーケストレーションマネージャに要求する。
			// 引数 :
			//       -
			foreach(Manager manager in Cmdb.Dao.Manager.Enumerate(vm)) {
				// Every manager link of the VM is removed, whatever its kind, before its structure
				// is read; DeleteWork is then called with no upper manager.
				Cmdb.Dao.Disconnect(vm, manager);
			}
			VMStructure vmStructure = ReadStructure(vm);
			DeleteWork(vmStructure, null, deleteInUse);
		}

		public void Delete(Machine vm, Manager manager, bool deleteInUse)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMを削除をオーケストレーションマネージャに要求する。
			// 引数 :
			//       -
			VMStructure vmStructure = ReadStructure(vm);
			// Unlike the two-argument overload, this keeps the VM's existing links and passes the
			// given manager to DeleteWork.
			DeleteWork(vmStructure, manager, deleteInUse);
		}

		public void Update(
			Machine vm,
			VMStructure update,
			Manager dstVms,
			bool reserveRequest,
			out Machine dstVmsMachine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMのデータ更新をオーケストレーションマネージャに要求する
			// 引数 :
			//       -
			ReserveWork(vm, reserveRequest);


			// dstVms may be null; the out value is then null and SwitchVMServer at the end returns
			// without changing any link.
			dstVmsMachine = (dstVms != null) ? Cmdb.GetVMServerMachine(dstVms) : null;
			Machine target = Cmdb.Dao.Machine.Read(vm.Identifier);
			// If the VM record no longer exists, the method stops after the reservation step, with
			// the out value already assigned.
			if (target == null)
				return;

			VMStructure targetStructure = ReadStructure(target);
			Manager vms = Cmdb.GetVMServer(vm);
			// The manager id is chosen in order: destination server, then current VM server, then
			// the id derived from the VM itself. Example: with no dstVms and a VM hosted on server
			// A, A's id is used.
			Guid vmsId = dstVms != null ? Cmdb.GetManagerId(dstVms) :
					(vms != null ? Cmdb.GetManagerId(vms) : Cmdb.GetManagerId(vm));
			update.NoteManagerId(vmsId);
			UpdateWork(targetStructure, update);
			// Server links are switched only after UpdateWork has committed the data update.
			SwitchVMServer(vm, dstVms, dstVmsMachine);
		}

		public void Move(
			Machine vm,
			Manager dstVms,
			out Machine dstVmsMachine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMの移動を要求する
			dstVmsMachine = Cmdb.GetVMServerMachine(dstVms);
		
			SwitchVMServer(vm, dstVms, dstVmsMachine);
		}

		/// <summary>
		/// Does nothing unless both the server and its machine are given and a VM manager can be
		/// found for that machine.
		/// </summary>
		private void SwitchVMServer(Machine vm, Manager vms, Machine vmsMachine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMServerを切り替える
			// 引数 :
			//       -
			if (vms == null || vmsMachine == null)
				return;

			Manager vmm = Cmdb.GetVMManager(vmsMachine);
			if (vmm == null)
				return;

			bool vmsConnected = false;
			bool vmmConnected = false;

			// Links that match the target server or manager are kept; any other VM-server or
			// VM-manager link is dropped, and links to other kinds of manager stay. Example: a VM
			// linked to server A, manager M1 and a third manager X, moving to server B under M2,
			// ends up linked to B, M2 and X.
			foreach(Manager manager in Cmdb.Dao.Manager.Enumerate(vm)) {
				if (manager.Identifier == vms.Identifier) {
					vmsConnected = true;
					continue;
				}
				if (manager.Identifier == vmm.Identifier) {
					vmmConnected = true;
					continue;
				}
				if (Cmdb.IsVMServer(manager) || Cmdb.IsVMManager(manager)) {
					Cmdb.Dao.Disconnect(vm, manager);
					Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, new object[] { vm, manager });
				}
			}

			if (!vmsConnected) {
				Cmdb.Dao.Connect(vm, vms);
				Logger.Cmdb.Trace(Resource.Cmdb_Connected, new object[] { vm, vms });
			}

			if (!vmmConnected) {
				Cmdb.Dao.Connect(vm, vmm);
				Logger.Cmdb.Trace(Resource.Cmdb_Connected, new object[] { vm, vmm });
			}

			// シナリオを更新
			MoveVMScenarios(vm, vms);

			// Master replica VMs also get their scenario images refreshed, so the images carry the
			// new server's host name.
			if (IsMasterReplicaVM(vm))
				UpdateScenarioImages(vm, vms);
		}

		//
		// protected メソッド
		//

		public sealed override VMStructure ReadStructure(Machine model)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 :
			// 引数 :
			//       -
			if (model == null)
				return null;

			// Returns null for a null model; otherwise the structure gets the common lower
			// structures and then the VM's scenarios.
			VMStructure structure = new VMStructure(model);

			SetLowerStructuresCommon(model, structure);

			// The scenarios include those found by master machine plus the one named by the older
			// "VMScenario" extended parameter, if it resolves.
			foreach (Scenario scenario in EnumerateVMScenario(model))
				structure.VMScenarioCollection.Add(scenario);

			return structure;
		}

		protected sealed override void ConnectToUpper(VMStructure target, Manager upper)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 上位オーケストレーションへ接続する
			// 引数 :
			//       -
			if (Cmdb.Builder.IsPartialUpdate)
				Cmdb.Missing.Remove(target.ElementId);

			// A newly created VM, or one restored from the recycle bin, is connected directly; an
			// existing VM first loses its other VM-server links.
			if (target.CreateFlag == true || Cmdb.RecycleBin.IsRestored(target) == true) {
				Cmdb.Dao.Connect(target.Model, upper);
			} else {
				ConnectToUpperWithDisconnect(target, upper);
			}

			// シナリオと接続する
			if (target.VMScenarioCollection.Count > 0)
				MoveVMScenarios(target.VMScenarioCollection, upper);
		}

		/// <summary>
		/// Only VM-server links other than upper are removed; VM-manager links are left in place.
		/// If the VM is already linked to upper, no second connect is made.
		/// </summary>
		private void ConnectToUpperWithDisconnect(VMStructure target, Manager upper)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 上位オーケストレーションへ接続する。既にVMServer配下に有る場合は、接続を解除してから
			//       接続する
			// 引数 :
			//       -
			bool connected = false;
			foreach (Manager vms in Cmdb.Dao.Manager.Enumerate(target.Model)) {
				if (vms.Identifier == upper.Identifier) {
					connected = true;
					continue;
				}
					
				if (Cmdb.IsVMServer(vms)) {
					Cmdb.Dao.Disconnect(target.Model, vms);
					Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, new object[] { target.Model, vms });
				}
			}

			if (!connected) {
				Cmdb.Dao.Connect(target.Model, upper);
			}
		}

		// 上位マネージャから切断する
		protected sealed override void DisconnectFromUpper(VMStructure target, Manager upper)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 上位オーケストレーションから切断する
			// 引数 :
			//       -
			if (Cmdb.Builder.IsPartialUpdate)
				Cmdb.Missing[target.ElementId] = string.Format(Resource.Cmdb_PartialUpdate_Missing_VM, target.Model.Name, upper.HostName);

			// During a partial update the disappearance is first recorded in Cmdb.Missing under
			// the element id, with the VM name and host name formatted into the message.
			Cmdb.Dao.Disconnect(target.Model, upper);
		}

		/// <summary>
		/// Always reports success, because ConnectToManager returns true after a single connect.
		/// </summary>
		protected sealed override bool ConnectForUndo(VMStructure target, Manager upper)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : UndoDeleteのため接続する
			// 引数 :
			//       -
			return ConnectToManager(target, upper);
		}

		//
		// private メソッド
		//

		private bool ConnectToManager(VMStructure vm, Manager manager)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMServerに接続する
			// 引数 :
			//       -
			Cmdb.Dao.Connect(vm.Model, manager);
			Logger.Cmdb.Trace(Resource.Cmdb_Connected, new object[] { vm.Model, manager });

			return true;
		}

		/// <summary>
		/// Returns true when any VM-manager link was removed or the link to vmm was added. It
		/// returns false only when vmm was already linked and no other VM manager was.
		/// </summary>
		private bool ConnectToVMManager(VMStructure vm, Manager vmm)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMManagerに接続する
			// 引数 :
			//       -
			bool changed = false;
			bool connected = false;

			foreach (Manager manager in Cmdb.Dao.Manager.Enumerate(vm.Model)) {
				if (manager.Identifier == vmm.Identifier) {
					connected = true;
					continue;
				}

				if (Cmdb.IsVMManager(manager)) {
					Cmdb.Dao.Disconnect(vm.Model, manager);
					Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, new object[] { vm.Model, manager });
					changed = true;
					continue;
				}
			}

			if (!connected) {
				Cmdb.Dao.Connect(vm.Model, vmm);
				Logger.Cmdb.Trace(Resource.Cmdb_Connected, new object[] { vm.Model, vmm });
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// The false flag is passed unchanged to the common scan; the VM-specific work happens in
		/// the lower-structure steps.
		/// </summary>
		protected sealed override void ScanCreateLowerStructures(VMStructure create)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : createに追加する構成情報を検出する
			// 引数 :
			//       -
			ScanCreateLowerStructuresCommon(create, false);
		}

		/// <summary>
		/// The stored scenarios are copied into the update structure so that the update carries
		/// them forward.
		/// </summary>
		protected sealed override void ScanUpdateLowerStructures(VMStructure target, VMStructure update)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : updateの下位構成情報を更新する
			// 引数 :
			//       -
			ScanUpdateLowerStructuresCommon(target, update, false);

			// シナリオ情報を引き継ぐ
		    if (target.VMScenarioCollection.Count > 0)
				update.VMScenarioCollection.AddRange(target.VMScenarioCollection);
		}

		protected sealed override void CreateLowerStructures(VMStructure create, Manager upper) 
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 下位構成情報を登録する
			// 引数 :
			//       -
			CreateLowerStructuresCommon(create);
			// The link to the destination manager is not made here; it is queued through
			// Cmdb.Request as a callback against the new model.
			if (destinationVMManager != null)
				Cmdb.Request(
					Guid.Empty,
					create.Model,
					delegate() {
						return ConnectToManager(create, destinationVMManager);
					});
		}

		protected sealed override void DeleteLowerStructures(VMStructure target)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 下位構成情報を削除する
			// 引数 :
			//       -
			DeleteLowerStructuresCommon(target);

			// DeleteVMScenario checks that the scenario still exists, so a scenario already
			// removed is skipped.
			foreach (Scenario scenario in target.VMScenarioCollection)
				DeleteVMScenario(scenario);
		}

		/// <summary>
		/// Order matters: common update first, then scenario commits against update.Model, then
		/// image commits for master replicas, then the queued VM-manager link.
		/// </summary>
		protected sealed override void UpdateLowerStructures(VMStructure target, VMStructure update, Manager upper)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 下位構成情報を更新する
			// 引数 :
			//       -
			UpdateLowerStructuresCommon(target, update);

			// データ更新の必要が無いのでtarget.Model.ManagedStatusをupdate.Model.ManagedStatusへコピー
			update.Model.ManagedStatus = target.Model.ManagedStatus;

			// シナリオ
			foreach (Scenario scenario in target.VMScenarioCollection)
				CommitUpdateVMScenario(scenario, update.Model);

			// ScenarioImage
			if (IsMasterReplicaVM(target.Model)) {
				// The images are read into a list before the loop, so the enumeration is complete
				// before any commit runs.
				List<ScenarioImage> ImageList = new List<ScenarioImage>(
					Cmdb.Dao.ScenarioImage.Enumerate(target.Model));

				foreach (ScenarioImage image in ImageList)
					CommitUpdateScenarioImage(image, update.Model, upper);
			}
			// Only outer targets are relinked to the destination manager; ConnectToVMManager
			// reports whether anything changed.
			if (destinationVMManager != null && target.IsOuter)
				Cmdb.Request(
					Guid.Empty,
					update.Model,
					delegate() {
						return ConnectToVMManager(update, destinationVMManager);
					});
		}

		//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
		// 説明 : 構成情報更新を行う
		// 引数 :
		//       -
		private void CommitUpdateVMScenario(Scenario scenario, Machine vm)
		{
			// Each scenario update runs through Cmdb.Commit under the scenario's identifier; the
			// callback's bool reports whether a write took place.
			Cmdb.Commit(scenario, scenario.Identifier, delegate () {
				return UpdateVMScenario(scenario, vm);
			});
		}

		private void CommitUpdateScenarioImage(ScenarioImage image, Machine vm, Manager vmServer)
		{
			Cmdb.Commit(image, image.Identifier, delegate () {
				return UpdateScenarioImage( image, vm, vmServer);
			});
		}

		/// <summary>
		/// Exposes the base routine DisconnectAndSendToRecycleBin to callers outside the class
		/// hierarchy.
		/// </summary>
		public void DisconnectVMAndSendToRecycleBin(VMStructure vm, Manager vms) {
			DisconnectAndSendToRecycleBin(vm, vms);
		}
		//
		// 賦活エラー削除判定用メソッド
		//

		protected sealed override bool CleanupGarbageData(Machine machine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 廃棄VMに対してVMシナリオが記録されている場合、それを消去する
			// 引数 :
			//       -
			if (!machine.ExtendedParameters.ContainsKey("VMScenario"))
				return false;

			// Removing the older scenario parameter and tagging the machine as Garbage happen
			// together; the method returns true only when the parameter was present.
			machine.ExtendedParameters.Remove("VMScenario");
			machine.MachineSubType |= MachineSubType.Garbage;

			return true;
		}

		public sealed override void CleanupNotDeletable(VMStructure target)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 削除できなかったVMを後始末する
			// 引数 :
			//       -
			if (target == null)
				return;

			// VMs still related to a VM manager are left untouched.
			if (IsRelatedToVMManager(target.Model))
				return;

			base.CleanupNotDeletable(target);

			foreach (Scenario scenario in target.VMScenarioCollection)
				DeleteVMScenario(scenario);

			// The record is read again after the base cleanup and the scenario deletions; if it is
			// gone, nothing more is done.
			Machine vm = Cmdb.Dao.Machine.Read(target.Model.Identifier);
			if (vm == null)
				return;

			// The VM is reduced to a plain virtual machine: it is no longer marked as a substance,
			// server and OS type bits are cleared, the VirtualMachine type is set and every flag
			// in vmSubTypes is removed.
			vm.SubstanceFlag = false;
			vm.Type &= ~(
				MachineType.Server_X86 |
				MachineType.OperatingSystem_Windows |
				MachineType.OperatingSystem_Windows_HostPc |
				MachineType.OperatingSystem_Linux);
			vm.Type |= MachineType.VirtualMachine;
			vm.MachineSubType &= ~vmSubTypes;

			// Lost is added only when the VM's running server group has the Disappearance type.
			if (IsDeleteTargetLost(vm))
				vm.ManagedSubStatus |= ManagedSubStatus.Lost;

			Cmdb.Dao.Machine.Update(vm);
		}

		public sealed override void CleanupInUse(VMStructure target)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 使用中であるため削除できなかったVMを後始末する
			// 引数 :
			//       -
			if (target == null)
				return;

			// The scenarios are marked Pending; UpdateVMScenario later clears Pending when the
			// scenario is committed again.
			foreach (Scenario scenario in target.VMScenarioCollection)
				MarkStatus(scenario, ManagedSubStatus.Pending);
		}

		protected sealed override bool CheckDeleteTargetInUse(VMStructure target)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 使用中でり削除できないか判定する
			// 引数 :
			//       -
			if (base.CheckDeleteTargetInUse(target))
				return true;

			// For a VM with scenarios, it counts as in use if it is managed, if any scenario has a
			// managed master replica, or if any scenario is being assigned to a group.
			if (target.VMScenarioCollection.Count > 0) {
				// マスターVMか
				if (IsManaged(target.Model))
					return true;
				

				foreach (Scenario scenario in target.VMScenarioCollection) {
					// マスターレプリカVMか
					if (HasManagedMasterReplicaVM(scenario))
						return true;

					// グループ割り当て要求中で使用中か
					if (Cmdb.Builder.Template.IsAssignedToGroup(scenario))
						return true;
				}
			}

			// For a master replica, it counts as in use if it is managed itself, or if any
			// scenario that uses it as a replica has a managed master VM or is being assigned to a
			// group.
			if (IsMasterReplicaVM(target.Model)) {
				// 管理対象VMか
				if (IsManaged(target.Model))
					return true;

				foreach (Scenario scenario in Cmdb.Dao.Scenario.EnumerateByReplicaVM(target.Model)) {
					// マスターVMか
					if (HasManagedMasterVM(scenario))
						return true;

					// グループ割り当て要求中で使用中か
					if (Cmdb.Builder.Template.IsAssignedToGroup(scenario))
						return true;
				}
			}

			return false;
		}

		protected sealed override bool IsDeleteTargetLost(Machine model)
		{
			// With no running group the VM is never treated as lost.
			ServerGroup group = Cmdb.Dao.ServerGroup.GetRunning(model);
			if (group == null) return false;

			return (group.Type == ServerGroupType.Disappearance);
		}

		protected sealed override void NotifyInUse(VMStructure target, bool isLost)
		{
			// Lost takes precedence. Otherwise a master VM gets one critical event per scenario,
			// and a master replica gets one event with "-" for a missing scenario or image. Any
			// other VM gets no event.
			if (isLost) {
				Cmdb.Notify(EventHistoryLevel.Critical, Resource.Cmdb_NotDeletedLost_VM, target.Model.Name);
			} else {
				if (target.VMScenarioCollection.Count > 0) { // マスターVM
					foreach (Scenario scenario in target.VMScenarioCollection)
						Cmdb.Notify(EventHistoryLevel.Critical, Resource.Cmdb_NotDeletedInUse_MasterVM, target.Model.Name, scenario.Name);
				} else if(IsMasterReplicaVM(target.Model)){ // マスターレプリカVM
					ScenarioImage image = Cmdb.GetScenarioImage(target.Model);
					Scenario scenario = null;
					if(image != null) scenario = Cmdb.Dao.Scenario.Read(image);
					Cmdb.Notify(EventHistoryLevel.Critical, Resource.Cmdb_NotDeletedInUse_MasterReplicaVM, target.Model.Name, scenario == null ? "-" : scenario.Name, image == null ? "-" : image.Name);
				}
			}
		}

		private void MarkStatus(Scenario scenario, ManagedSubStatus status)
		{
			// If every bit of status is already set, nothing is written or traced.
			if ((scenario.ManagedSubStatus & status) == status)
				return;

			scenario.ManagedSubStatus |= status;
			Cmdb.Dao.Scenario.Update(scenario);
			Logger.Cmdb.Trace(Resource.Cmdb_Marked, new object[] { scenario, status });
		}

		private bool HasManagedMasterVM(Scenario template)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : マスターVMを持っているか
			// 引数 :
			//       -
			Machine master = Cmdb.Dao.Machine.GetMasterMachine(template);
			if (master == null)
				return false;

			return IsManaged(master);
		}

		private bool HasManagedMasterReplicaVM(Scenario template)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : マスターレプリカを持っているか
			// 引数 :
			//       -
			foreach (ScenarioImage image in Cmdb.Dao.ScenarioImage.Enumerate(template)) {
				// Replicas that are not master replicas are skipped. An unmanaged master replica
				// ends the scan of that image and moves to the next image, so true needs a managed
				// master replica found first within an image.
				foreach (Machine machine in Cmdb.Dao.Machine.EnumerateReplicaVM(image)) {
					if (!IsMasterReplicaVM(machine))
						continue;

					if (!IsManaged(machine))
						break;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Valid when either UUID is non-empty, or when a network part has a non-empty address.
		/// Without a parts group and with both UUIDs empty, the VM is invalid.
		/// </summary>
		public bool IsValidVM(VMStructure vm)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMとして明らかに不正な情報を持っていないかチェックする
			// 引数 :
			//       -
			if (vm.Model.Uuid != Guid.Empty)
				return true;

			if (vm.Model.ExtendedUuid != Guid.Empty)
				return true;

			if (vm.PartsGroup == null)
				return false;

			foreach (PartsStructure parts in vm.PartsGroup.PartsCollection) {
				if (parts.Model.Type == PartsType.Network && !IsEmpty(parts.Model.Address))
					return true;
			}

			return false;
		}

		private bool IsMasterReplicaVM(Machine vm)
		{
			// Bit test: true when the Vendor_Omega_1 sub-type flag is set, whatever other flags
			// are present.
			return ((int)(vm.MachineSubType) & (int)(MachineSubType.Vendor_Omega_1)) == (int)(MachineSubType.Vendor_Omega_1);
		}

		private bool IsManaged(Machine vm)
		{
			return (vm.ManagedStatus == ManagedStatus.Managed);
		}

		private void DeleteVMScenario(Scenario scenario)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMシナリオを削除する
			// 引数 :
			//       -
			if (Cmdb.Dao.Scenario.Read(scenario.Identifier) == null)
				return;

			Cmdb.Dao.Scenario.Delete(scenario);
			Logger.Cmdb.Trace(Resource.Cmdb_Deleted, new object[] { scenario });
		}

		/// <summary>
		/// The stored record (target) is compared with the in-memory copy (scenario), and a field
		/// is overwritten only if the stored value still equals the copy. Example: stored and
		/// copied Location both "L1" with vm.Location "L2" gives "L2"; if the stored value was
		/// already changed to "L3", it stays.
		/// </summary>
		private bool UpdateVMScenario(Scenario scenario, Machine vm)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMシナリオの更新を行う
			// 引数 :
			//       -
			Scenario target = Cmdb.Dao.Scenario.Read(scenario.Identifier);
			if (target == null)
				return false;

			bool changed = false;

			if (target.Location == scenario.Location && !IsEmpty(vm.Location) && target.Location != vm.Location) {
				target.Location = vm.Location;
				changed = true;
			}

			if (target.Path == scenario.Path && !IsEmpty(vm.Path) && target.Path != vm.Path) {
				target.Path = vm.Path;
				changed = true;
			}

			// ManagedStatus is forced to Managed under the same unchanged-since-read rule.
			if (target.ManagedStatus == scenario.ManagedStatus && target.ManagedStatus != ManagedStatus.Managed) {
				target.ManagedStatus = ManagedStatus.Managed;
				changed = true;
			}

			// Lost and Pending are both cleared once either is set, which ends the Pending mark
			// made by CleanupInUse.
			if ((target.ManagedSubStatus & ManagedSubStatus.Lost) == ManagedSubStatus.Lost ||
				(target.ManagedSubStatus & ManagedSubStatus.Pending) == ManagedSubStatus.Pending)
			{
				Logger.Cmdb.Trace(Resource.Cmdb_RecoveredFromLostOrPending, new object[] { target });
				target.ManagedSubStatus &= ~ManagedSubStatus.Lost;
				target.ManagedSubStatus &= ~ManagedSubStatus.Pending;
				changed = true;
			}

			// When the "VirtualMachine" parameter exists, an empty MachineId is filled from it; an
			// unparseable value leaves it empty. The key's presence alone counts as a change.
			if (target.ExtendedParameters.ContainsKey("VirtualMachine")) {
				if (target.MachineId == Guid.Empty) {
					try {
						target.MachineId = new Guid(target.ExtendedParameters["VirtualMachine"]);
					} catch {
					}
				}

				changed = true;
			}

			// Nothing changed: no write, and false is returned to Cmdb.Commit.
			if(!changed) {
				Logger.Cmdb.Trace(Resource.Cmdb_SkipUpdate, new object[]{scenario});
				return false;
			}

			Cmdb.Dao.Scenario.Update(target);
			Logger.Cmdb.Trace(Resource.Cmdb_Updated, new object[] { scenario });

			return true;
		}

		private void MoveVMScenarios(List<Scenario> scenarios, Manager vmServer)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMScenarioを移動する
			// 引数 :
			//       -
			foreach (Scenario scenario in scenarios)
				MoveVMScenario(scenario, vmServer);
		}

		private void MoveVMScenarios(Machine vm, Manager vmServer)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 :  VMに属するVMScenarioを移動する
			// 引数 :
			//       -
			foreach (Scenario scenario in EnumerateVMScenario(vm))
				MoveVMScenario(scenario, vmServer);
		}

		/// <summary>
		/// Unlike the VM link handling, every other manager link of the scenario is dropped,
		/// whatever its kind; a connect is made only if vmServer was not already linked.
		/// </summary>
		private void MoveVMScenario(Scenario scenario, Manager vmServer)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : VMScenarioを移動する
			// 引数 :
			//       -
			bool connected = false;
			foreach (Manager m in Cmdb.Dao.Manager.Enumerate(scenario)) {
				if (m.Identifier == vmServer.Identifier) {
					connected = true;
				} else {
					Cmdb.Dao.Disconnect(scenario, m);
					Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, new object[] { scenario, m });
				}
			}

			if (connected)
				return;

			Cmdb.Dao.Connect(scenario, vmServer);
			Logger.Cmdb.Trace(Resource.Cmdb_Connected, new object[] { scenario, vmServer });
		}

		/// <summary>
		/// The scenarios are produced lazily: those found by master machine first, then the one
		/// from the older parameter.
		/// </summary>
		private IEnumerable<Scenario> EnumerateVMScenario(Machine machine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : プロパティからVMScenarioを列挙する
			// 引数 :
			//       -
			Scenario scenario;

			foreach (Scenario s in Cmdb.Dao.Scenario.EnumerateByMasterMachine(machine)) {
				scenario = s;
				yield return scenario;
			}

			Scenario obsolete = GetObsoleteVMScenario(machine);
			if (obsolete != null) {
				scenario = obsolete;
				yield return scenario;
			}
		}

		/// <summary>
		/// A missing key, an unparseable value, Guid.Empty or any exception during the read all
		/// give null.
		/// </summary>
		private Scenario GetObsoleteVMScenario(Machine machine)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 古いバージョンのVMScenario関連プロパティからシナリオを得る
			// 引数 :
			//       -
			try {
				if (!machine.ExtendedParameters.ContainsKey("VMScenario"))
					return null;

				Guid id = new Guid(machine.ExtendedParameters["VMScenario"]);
				if (id == Guid.Empty)
					return null;

				return Cmdb.Dao.Scenario.Read(id);
			} catch {
			}

			return null;
		}

		private void UpdateScenarioImages(Machine vm, Manager vmServer)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : 影データを更新する
			// 引数 :
			//       -
			foreach (ScenarioImage image in Cmdb.Dao.ScenarioImage.Enumerate(vm))
				UpdateScenarioImage(image, vm, vmServer);
		}

		/// <summary>
		/// Passes null as the second argument and a null host name when there is no server; the
		/// VM's current location and path are sent.
		/// </summary>
		private bool UpdateScenarioImage(ScenarioImage image, Machine vm, Manager vmServer)
		{
			//----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+----+
			// 説明 : Cimaによる影データ更新を要求する
			// 引数 :
			//       -
			return Cmdb.UpdateScenarioImage(image, null, vmServer == null ? null : vmServer.HostName, vm.Location, vm.Path);
		}

	}
}
