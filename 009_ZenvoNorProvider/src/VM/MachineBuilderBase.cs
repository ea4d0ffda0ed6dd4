/*
 * Reconciles collected machine structures with the machines stored in the configuration database,
 * on behalf of concrete builders that choose the structure type and the parent model type. It
 * supplies machine create, read, update and delete through Cmdb.Dao.Machine, matching of a stored
 * or collected machine against a collected one, and handling of each machine's parts group, system
 * software and machine configurations. Matching tries UUID first, then a
 * VM-versus-server/partition guard, then extended UUID, and finally any shared NIC MAC address;
 * stored MAC lists are cached per machine ElementId during matching. Updates merge collected
 * values into a freshly read copy, field by field, and write once if anything changed. Before
 * parts are scanned, HBAs are renumbered, NICs without an address are dropped, and for VM servers
 * every NIC except the chosen primary has its location cleared.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
    /// <summary>
    /// TStructure is the machine structure this builder handles, and TUpperModel is the parent
    /// model whose ElementId is recorded when a collected structure has no stored match (see
    /// ScanUpdateStructuresWithUndo).
    /// </summary>
    abstract class MachineBuilderBase<TStructure, TUpperModel> : StructureBuilderBase<Machine, TStructure, TUpperModel>
        where TStructure : MachineStructureBase
        where TUpperModel : ModelBase, new()
    {
        #region 派生先クラス共通定義

        // 仮想化製品のマシン種別
        protected const MachineType vmProductTypes =
            MachineType.LogicalPartition |
            MachineType.VirtualMachine |
            MachineType.VirtualMachineServer;

        // 更新可能なサブタイプ
        // IsVirtualMachine のみ更新可能
        protected const MachineSubType vmUpdatableSubTypes = MachineSubType.IsVirtualMachine;

        // 管理対象ステータスのマスク
        private const ManagedSubStatus maskManagedStatus =
            ManagedSubStatus.AgentAlerted | ManagedSubStatus.IrmAlerted;

        // HBAに設定するロケーションの最大値
        private const int maxHbaNumber = 9999;

        #endregion // 派生先クラス共通定義

        #region 派生先クラスが実装するメソッド

        /// <summary>
        /// Sealed, so derived builders cannot change how machine rows are created; they customise
        /// UpdateEntity and CleanupGarbageData instead.
        /// </summary>
        protected sealed override void CreateEntity(Machine model)
        {
            Cmdb.Dao.Machine.Create(model);
        }

        protected sealed override void DeleteEntity(Machine model)
        {
            Cmdb.Dao.Machine.Delete(model);
        }

        /// <summary>
        /// マシン情報の更新。サブクラスによるカスタマイズでOverride可能。
        /// </summary>
        /// <param name="target">更新対象マシンモデル</param>
        /// <param name="update">更新情報マシンモデル</param>
        /// <returns>更新の有無</returns>
        protected override bool UpdateEntity(Machine target, Machine update)
        {
            // Works on a fresh copy from the store, so each field check below compares three
            // values: current (stored now), target (what the caller read earlier) and update
            // (newly collected). A field is overwritten only while current still equals target, so
            // a value changed in the store since the caller's read is left alone.
            Machine current = Cmdb.Dao.Machine.Read(target.Identifier);
            if (current == null)
            {
                // A machine that has vanished from the store is not recreated here; the call just
                // reports no change.
                return false;
            }

            bool changed = false;

            // 拡張パラメーターの更新
            if (IsSameExtendedParameters(current, target))
            {
                // Extended parameters are refreshed only when the stored and caller-seen
                // parameters still match; as the first check, its result seeds changed.
                changed = RefreshExtendedParameters(current, update);
            }

            // Empty collected values are ignored, so a collector that reports no name never blanks
            // a stored one; Location and Path below follow the same rule.
            if (current.Name == target.Name
                && !IsEmpty(update.Name)
                && current.Name != update.Name)
            {
                current.Name = update.Name;
                changed = true;
            }

            if (current.Location == target.Location
                && !IsEmpty(update.Location)
                && current.Location != update.Location)
            {
                current.Location = update.Location;
                changed = true;
            }

            if (current.Path == target.Path
                && !IsEmpty(update.Path)
                && current.Path != update.Path)
            {
                current.Path = update.Path;
                changed = true;
            }

            if (current.ProductName == target.ProductName
                && !IsEmpty(update.ProductName)
                && current.ProductName != update.ProductName
                && !current.ProtectFlag)
            {
                // The product name is replaced only for VMs or when nothing is stored yet, and
                // never when ProtectFlag is set; a non-VM machine with a stored product name keeps
                // it even if collection reports another.
                if (IsVM(current) || IsEmpty(current.ProductName))
                {
                    current.ProductName = update.ProductName;
                    changed = true;
                }
            }


            if (current.PowerStatus == target.PowerStatus
                && current.PowerStatus != update.PowerStatus)
            {
                // A stored PowerOff may move to any value, including Unknown; from any other
                // stored state an Unknown report is ignored. For example stored PowerOff with
                // update Unknown gives Unknown, while any other stored state with update Unknown
                // is kept.
                if (current.PowerStatus == PowerStatus.PowerOff || update.PowerStatus != PowerStatus.Unknown)
                {
                    current.PowerStatus = update.PowerStatus;
                    changed = true;
                }
            }

            if (current.OperatingSystemStatus == target.OperatingSystemStatus
                && current.OperatingSystemStatus != update.OperatingSystemStatus)
            {
                // Same rule as power status: Inactive accepts any new value, any other stored
                // state ignores an Unknown report.
                if (current.OperatingSystemStatus == OperatingSystemStatus.Inactive || update.OperatingSystemStatus != OperatingSystemStatus.Unknown)
                {
                    current.OperatingSystemStatus = update.OperatingSystemStatus;
                    changed = true;
                }
            }

            // ManagedStatus only ever moves to Managed here: once Managed it is left as is, and no
            // other collected value is taken.
            if (current.ManagedStatus == target.ManagedStatus
                && current.ManagedStatus != update.ManagedStatus
                && current.ManagedStatus != ManagedStatus.Managed // マネージドの場合は移行しない
                && update.ManagedStatus == ManagedStatus.Managed)
            {
                current.ManagedStatus = ManagedStatus.Managed;
                changed = true;
            }

            // UUIDs are only filled in when empty; a stored non-empty UUID is never replaced by a
            // different collected one. ExtendedUuid below works the same way.
            if (current.Uuid == Guid.Empty
                && update.Uuid != Guid.Empty)
            {
                current.Uuid = update.Uuid;
                changed = true;
            }

            if (current.ExtendedUuid == Guid.Empty
                && update.ExtendedUuid != Guid.Empty)
            {
                current.ExtendedUuid = update.ExtendedUuid;
                changed = true;
            }

            // Type bits accumulate. The block runs when update carries bits not yet stored, when
            // the stored type still has Undetermined, or when SubstanceFlag is not set. For
            // example stored VirtualMachine|Undetermined with update VirtualMachine ends as
            // VirtualMachine with SubstanceFlag true.
            if ((current.Type & update.Type) != update.Type // コンポーネントのタイプは合成可能
                || ((current.Type & MachineType.Undetermined) == MachineType.Undetermined) // コンポーネントのタイプ回復の場合
                || !current.SubstanceFlag)
            {
                current.Type |= update.Type;

                // タイプ回復時があるので明示的に Undetermined を除去
                current.Type = current.Type & ~MachineType.Undetermined;
                // Any collected update that reaches this block sets SubstanceFlag, matching what
                // ScanCreateLowerStructuresCommon does for new machines.
                current.SubstanceFlag = true;
                changed = true;
            }

            // General sub-type bits are only ever added, never removed; the VM block below is the
            // one place bits can be cleared.
            if ((current.MachineSubType & update.MachineSubType) != update.MachineSubType)
            {
                // サブタイプの更新は積み上げ方式
                current.MachineSubType = current.MachineSubType | update.MachineSubType;
                changed = true;
            }

            if (IsVM(update))
            {
                //--- 仮想マシンとして更新可能なサブタイプの更新
                if ((current.MachineSubType & vmUpdatableSubTypes) != (update.MachineSubType & vmUpdatableSubTypes))
                {
                    // For a VM update, the bits in vmUpdatableSubTypes are copied from update
                    // rather than accumulated, so an update without IsVirtualMachine clears that
                    // bit while other sub-type bits stay.
                    current.MachineSubType =
                        (current.MachineSubType & ~vmUpdatableSubTypes) | (update.MachineSubType & vmUpdatableSubTypes);
                    changed = true;
                }
            }

            // Capacity is set only when the stored value is zero or negative and the collected one
            // is positive; a stored positive capacity is never overwritten.
            if (current.Capacity <= 0 && update.Capacity > 0)
            {
                current.Capacity = update.Capacity;
                changed = true;
            }

            // ロスト状態からの復旧
            if ((current.ManagedSubStatus & ManagedSubStatus.AgentLost) == ManagedSubStatus.AgentLost
                || (current.ManagedSubStatus & ManagedSubStatus.IrmLost) == ManagedSubStatus.IrmLost)
            {
                // Any update that reaches this point clears both lost flags, so a machine marked
                // lost through MarkStatus returns to normal once it is collected again.
                Logger.Cmdb.Trace(Resource.Cmdb_RecoveredFromLostOrPending, current);
                current.ManagedSubStatus &= ~ManagedSubStatus.AgentLost;
                current.ManagedSubStatus &= ~ManagedSubStatus.IrmLost;
                changed = true;
            }

            // Runs after ManagedStatus may have just become Managed above, so the alerted bits are
            // brought in line with the final status before saving.
            if (CorrectManagedSubStatus(current))
            {
                changed = true;
            }

            if (CleanupGarbageData(current))
            {
                changed = true;
            }

            if (changed)
            {
                // The store is written at most once per call, and only when at least one check
                // above changed current.
                Cmdb.Dao.Machine.Update(current);
            }
            return changed;
        }

        /// <summary>
        /// Hook for derived builders to tidy the freshly read machine before it is saved; returning
        /// true forces a write. The default changes nothing.
        /// </summary>
        protected virtual bool CleanupGarbageData(Machine machine)
        {
            return false;
        }

        /// <summary>
        /// Keeps one alerted bit matching ManagedStatus: Managed wants AgentAlerted without
        /// IrmAlerted, UnManaged wants IrmAlerted without AgentAlerted, other statuses are left
        /// alone. Returns true only when flags changed; for example Managed with both bits set ends
        /// with AgentAlerted only and returns true.
        /// </summary>
        private bool CorrectManagedSubStatus(Machine model)
        {
            switch (model.ManagedStatus)
            {
            case ManagedStatus.Managed:
                if ((model.ManagedSubStatus & maskManagedStatus) == ManagedSubStatus.AgentAlerted)
                {
                    return false;
                }

                model.ManagedSubStatus &= ~ManagedSubStatus.IrmAlerted;
                model.ManagedSubStatus |= ManagedSubStatus.AgentAlerted;
                return true;

            case ManagedStatus.UnManaged:
                if ((model.ManagedSubStatus & maskManagedStatus) == ManagedSubStatus.IrmAlerted)
                {
                    return false;
                }

                model.ManagedSubStatus &= ~ManagedSubStatus.AgentAlerted;
                model.ManagedSubStatus |= ManagedSubStatus.IrmAlerted;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Existence is checked by Identifier, whereas the IsSame methods match by UUID, extended
        /// UUID or MAC address.
        /// </summary>
        protected sealed override bool ExistsEntity(Machine model)
        {
            return Cmdb.Dao.Machine.Read(model.Identifier) != null;
        }

        #endregion // 派生先クラスが実装するメソッド

        #region 配下構造の生成・DB環境への反映処理・削除・更新の共通処理

        /// <summary>
        /// 配下構造の取込
        /// </summary>
        /// <param name="model">マシン</param>
        /// <param name="structure">マシン配下構造</param>
        protected void SetLowerStructuresCommon(Machine model, TStructure structure)
        {
            // Loads a stored machine's lower structures into structure: the first HwInventory
            // parts group with its parts, the first System software, and every machine
            // configuration that can be read.
            PartsGroup partsGroup;

            // パーツグループ
            foreach (PartsGroup g in Cmdb.Dao.PartsGroup.Enumerate(model, PartsGroupType.HwInventory))
            {
                partsGroup = g;
                structure.PartsGroup = new PartsGroupStructure(partsGroup);

                // パーツ
                foreach (Parts parts in Cmdb.Dao.Parts.Enumerate(partsGroup))
                {
                    // HBAはHBA番号として収集しておく
                    if (parts.Type == PartsType.Hba)
                    {
                        // Every HBA's number is recorded on the group, including HBAs skipped
                        // below, so SetHbaLocation can later reuse numbers by address and see
                        // every number in use.
                        structure.PartsGroup.AddHbaNumber(parts);

                        if (!Cmdb.Builder.Parts.IsTargetHba(parts))
                        {
                            // 対象外のHBAはHBA番号の収集に留める
                            continue;
                        }
                    }

                    PartsStructure ps = Cmdb.Builder.Parts.ReadStructure(parts);
                    if (ps != null)
                    {
                        structure.PartsGroup.PartsCollection.Add(ps);
                    }
                }

                // Only the first HwInventory parts group is read; any further groups are ignored.
                break;
            }

            // システムソフトウェア
            foreach (var software in Cmdb.Dao.InstalledSoftware.Enumerate(model))
            {
                if (software.Type == SoftwareType.System)
                {
                    structure.InstalledSoftware = Cmdb.Builder.Software.ReadStructure(software);
                    // Only the first System-type software is kept; other installed software is not
                    // loaded here.
                    break;
                }
            }

            // マシン構成
            foreach (var config in Cmdb.Dao.MachineConfiguration.Enumerate(model))
            {
                // Configurations whose structure cannot be read (null) are skipped rather than
                // added.
                MachineConfigurationStructure mcs = Cmdb.Builder.MachineConfiguration.ReadStructure(config);
                if (mcs != null)
                {
                    structure.MachineConfigurationCollection.Add(mcs);
                }
            }
        }


        /// <summary>
        /// 配下に生成する構造を生成する共通処理
        /// </summary>
        /// <param name="create">生成する構造</param>
        /// <param name="isVMServer">VMサーバーか否か</param>
        protected void ScanCreateLowerStructuresCommon(TStructure create, bool isVMServer)
        {
            // A new machine is marked substantive and its alerted bits are aligned with
            // ManagedStatus before it is created; the return value is not needed because nothing
            // is saved yet.
            create.Model.SubstanceFlag = true;
            this.CorrectManagedSubStatus(create.Model);

            if (create.PartsGroup != null)
            {
                create.PartsGroup.Model.SubstanceFlag = true;

                // With no stored group, addressed HBAs are numbered from 0 in name order; NICs
                // without an address are dropped before the parts builder sees them.
                this.SetHbaLocation(create.PartsGroup.PartsCollection);
                this.RemoveEmptyNic(create.PartsGroup.PartsCollection);

                if (isVMServer)
                {
                    // On a VM server only the first primary NIC keeps its location, or the first
                    // NIC is made primary if none is.
                    this.SetNicLocationOnlyPrimary(create.PartsGroup.PartsCollection);
                }

                Cmdb.Builder.Parts.ScanCreateStructures(create.PartsGroup.PartsCollection);
            }

            Cmdb.Builder.Software.ScanCreateStructure(create.InstalledSoftware);
            Cmdb.Builder.MachineConfiguration.ScanCreateStructures(create.MachineConfigurationCollection);
        }


        /// <summary>
        /// 配下の構造を更新する共通処理
        /// </summary>
        /// <param name="target">更新対象の構造</param>
        /// <param name="update">更新する構造</param>
        /// <param name="isVMServer">VMサーバーか否か</param>
        protected void ScanUpdateLowerStructuresCommon(TStructure target, TStructure update, bool isVMServer)
        {
            // Parts are reconciled only when a parts group was collected; with none collected,
            // stored parts are left untouched.
            if (update.PartsGroup != null)
            {
                if (target.PartsGroup == null)
                {
                    // A stored machine without a parts group gets the collected group created and
                    // connected at once, and target then points at a structure built from the
                    // collected group model.
                    this.CreatePartsGroup(update.PartsGroup.Model, target.Model);
                    target.PartsGroup = new PartsGroupStructure(update.PartsGroup.Model);
                }

                // Passing the stored group lets a collected HBA keep the stored number for its
                // address, while new HBAs are numbered after the stored maximum.
                this.SetHbaLocation(update.PartsGroup.PartsCollection, target.PartsGroup);
                this.RemoveEmptyNic(update.PartsGroup.PartsCollection);

                if (isVMServer)
                {
                    ICollection<PartsStructure> targetNics, targetOthers;
                    // For VM servers NICs are split from other parts so each set goes to its own
                    // parts-builder call, and the primary NIC is chosen from the stored side.
                    this.ClassifyPartsAsNicOrOther(target.PartsGroup.PartsCollection, out targetNics, out targetOthers);

                    ICollection<PartsStructure> updateNics, updateOthers;
                    this.ClassifyPartsAsNicOrOther(update.PartsGroup.PartsCollection, out updateNics, out updateOthers);

                    // GetPrimaryNicAddress returns null when no stored NIC is primary, in which
                    // case the collected NICs choose their own primary.
                    this.SetNicLocationOnlyPrimary(this.GetPrimaryNicAddress(targetNics), updateNics);

                    Cmdb.Builder.Parts.ScanUpdateStructuresWithoutDisconnect(targetNics, updateNics, target.PartsGroup.Model);
                    Cmdb.Builder.Parts.ScanUpdateStructures(targetOthers, updateOthers, target.PartsGroup.Model);
                }
                else
                {
                    Cmdb.Builder.Parts.ScanUpdateStructures(target.PartsGroup.PartsCollection, update.PartsGroup.PartsCollection, target.PartsGroup.Model);
                }
            }

            Cmdb.Builder.Software.ScanUpdateStructures(target.InstalledSoftware, update.InstalledSoftware, target.Model);
            Cmdb.Builder.MachineConfiguration.ScanUpdateStructures(target.MachineConfigurationCollection, update.MachineConfigurationCollection, target.Model);
        }

        /// <summary>
        /// 配下の構造を取消禁止で更新する共通処理
        /// </summary>
        /// <param name="targetCollection">更新対象の構造群</param>
        /// <param name="updateCollection">更新する構造群</param>
        /// <param name="upper">上位エンティティ</param>
        public void ScanUpdateStructuresWithUndo(ICollection<TStructure> targetCollection, ICollection<TStructure> updateCollection, TUpperModel upper)
        {
            TStructure target;

            // Each collected structure either matches a stored one through SearchSameForUpdate or
            // is created; stored structures without a collected match are not touched by this
            // loop.
            foreach (TStructure update in updateCollection)
            {
                target = this.SearchSameForUpdate(update, targetCollection);
                if (target == null)
                {
                    // The parent's ElementId is added to AppearedPlaces before creation, so the
                    // new structure records where it was found.
                    update.AppearedPlaces.Add(upper.ElementId);
                    this.ScanCreateStructure(update);
                    continue;
                }

                // 取消禁止
                Cmdb.CancelRequest(target.ElementId);
                // A matched stored structure has its pending request cancelled and is removed from
                // the recycle bin before being updated, so a machine seen again is kept.
                Cmdb.RecycleBin.Remove(target);

                this.ScanUpdateStructure(target, update);
            }
        }

        /// <summary>
        /// 配下の構造を生成する共通処理
        /// </summary>
        /// <param name="create">生成する構造</param>
        protected void CreateLowerStructuresCommon(TStructure create)
        {
            //--- パーツグループ
            if (create.PartsGroup != null)
            {
                // The parts group is created through Cmdb.Request with an empty Guid and
                // CreatePartsGroup as the callback, then its parts are created under that group
                // model.
                Cmdb.Request(
                    Guid.Empty,
                    create.PartsGroup.Model,
                    () =>
                {
                    return this.CreatePartsGroup(create.PartsGroup.Model, create.Model);
                });

                Cmdb.Builder.Parts.CreateStructures(create.PartsGroup.PartsCollection, create.PartsGroup.Model);
            }

            //--- ソフトウェア
            Cmdb.Builder.Software.CreateStructure(create.InstalledSoftware, create.Model);

            //--- マシン構成
            Cmdb.Builder.MachineConfiguration.CreateStructures(create.MachineConfigurationCollection, create.Model);
        }

        /// <summary>
        /// 配下の構造を削除する共通処理
        /// </summary>
        /// <param name="target">削除する構造</param>
        protected void DeleteLowerStructuresCommon(TStructure target)
        {
            //--- パーツ
            if (target.PartsGroup != null)
            {
                // Parts, software and configurations are deleted with a null upper model.
                Cmdb.Builder.Parts.DeleteStructures(target.PartsGroup.PartsCollection, null);
            }

            //--- ソフトウェア
            Cmdb.Builder.Software.DeleteStructure(target.InstalledSoftware, null);

            //--- マシン構成
            Cmdb.Builder.MachineConfiguration.DeleteStructures(target.MachineConfigurationCollection, null);
        }

        /// <summary>
        /// 配下の構造を更新する共通処理
        /// </summary>
        /// <param name="target">更新対象の構造</param>
        /// <param name="update">更新する構造</param>
        protected void UpdateLowerStructuresCommon(TStructure target, TStructure update)
        {
            //--- パーツグループの更新
            if (target.PartsGroup != null && update.PartsGroup != null)
            {
                // Only when both sides have a parts group is the group updated, through
                // Cmdb.Commit with UpdatePartsGroup as the callback; parts are then updated
                // whether or not the group record changed.
                Cmdb.Commit(
                    target.PartsGroup.Model,
                    target.PartsGroup.ElementId,
                    () =>
                {
                    return UpdatePartsGroup(target.PartsGroup.Model, update.PartsGroup.Model);
                });
                Cmdb.Builder.Parts.UpdateStructures(target.PartsGroup.PartsCollection, update.PartsGroup.PartsCollection, target.PartsGroup.Model, true);
            }

            //--- ソフトウェアの更新
            Cmdb.Builder.Software.UpdateStructures(target.InstalledSoftware, update.InstalledSoftware, target.Model, true);

            //--- マシン構成の更新
            Cmdb.Builder.MachineConfiguration.UpdateStructures(target.MachineConfigurationCollection, update.MachineConfigurationCollection, target.Model, true);
        }

        /// <summary>
        /// パーツグループの追加
        /// </summary>
        /// <param name="partsGroup"></param>
        /// <param name="machine"></param>
        private bool CreatePartsGroup(PartsGroup partsGroup, Machine machine)
        {
            // Creates the group and connects it to the machine, tracing both; always returns true.
            Cmdb.Dao.PartsGroup.Create(partsGroup);
            Logger.Cmdb.Trace(Resource.Cmdb_Created, partsGroup);

            Cmdb.Dao.Connect(partsGroup, machine);
            Logger.Cmdb.Trace(Resource.Cmdb_Connected, partsGroup, machine);

            return true;
        }

        /// <summary>
        /// パーツグループ更新処理（CPU Socket/CPU Thread/Core/LogicalCPU情報）
        /// </summary>
        /// <param name="target"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        private bool UpdatePartsGroup(PartsGroup target, PartsGroup update)
        {
            // Same three-way rule as UpdateEntity: a CPU count is replaced only while the stored
            // value still equals target's and the collected value is positive, so zero or negative
            // counts never overwrite stored ones.
            PartsGroup current = Cmdb.Dao.PartsGroup.Read(target.Identifier);
            if (current == null)
            {
                return false;
            }

            bool changed = false;

            if (current.CpuSockets == target.CpuSockets
                && update.CpuSockets > 0
                && current.CpuSockets != update.CpuSockets)
            {
                current.CpuSockets = update.CpuSockets;
                changed = true;
            }

            if (current.CpuThreads == target.CpuThreads
                && update.CpuThreads > 0
                && current.CpuThreads != update.CpuThreads)
            {
                current.CpuThreads = update.CpuThreads;
                changed = true;
            }

            if (current.CpuCores == target.CpuCores
                && update.CpuCores > 0
                && current.CpuCores != update.CpuCores)
            {
                current.CpuCores = update.CpuCores;
                changed = true;
            }

            if (current.LogicalCpus == target.LogicalCpus
                && update.LogicalCpus > 0
                && current.LogicalCpus != update.LogicalCpus)
            {
                current.LogicalCpus = update.LogicalCpus;
                changed = true;
            }

            // When no count changed, nothing is written and a skip is traced.
            if (changed == false)
            {
                Logger.Cmdb.Trace(Resource.Cmdb_SkipUpdate, target);
                return false;
            }

            Cmdb.Dao.PartsGroup.Update(current);
            Logger.Cmdb.Trace(Resource.Cmdb_Updated, target);

            return true;
        }

        /// <summary>
        /// For a machine that cannot be deleted, HBAs are deleted outright, other parts get their
        /// own cleanup, and every machine configuration is deleted; with no parts group the method
        /// returns early and configurations are kept too.
        /// </summary>
        public override void CleanupNotDeletable(TStructure target)
        {
            if (target.PartsGroup == null)
            {
                return;
            }

            foreach (PartsStructure part in target.PartsGroup.PartsCollection)
            {
                if (part.Model.Type == PartsType.Hba)
                {
                    Cmdb.Builder.Parts.DeleteStructure(part, null);
                    continue;
                }

                Cmdb.Builder.Parts.CleanupNotDeletable(part);
            }

            foreach (MachineConfigurationStructure mc in target.MachineConfigurationCollection)
            {
                Cmdb.Builder.MachineConfiguration.DeleteStructure(mc, target.Model);
            }
        }

        /// <summary>
        /// マシンモデル（機器モデル）が削除可能か
        /// </summary>
        /// <param name="target">マシンモデル（機器モデル）</param>
        /// <returns>可能であればtrue</returns>
        protected sealed override bool IsDeletable(Machine target)
        {
            // 物理グループのタイプが Mark または DataCenter だったら削除できない
            foreach (var g in Cmdb.Dao.PhysicalGroup.Enumerate(target))
            {
                // Membership in any Mark or DataCenter physical group blocks deletion.
                if (g.Type == PhysicalGroupType.Mark
                    || g.Type == PhysicalGroupType.DataCenter)
                {
                    return false;
                }
            }

            // マネージャに関連付けられている場合は削除不可
            if (this.HasElements(Cmdb.Dao.Manager.Enumerate(target)))
            {
                // Any manager link blocks deletion, not just VM managers as tested in
                // IsRelatedToVMManager.
                return false;
            }

            return true;
        }

        /// <summary>
        /// A machine whose RunningStatus is Active counts as in use.
        /// </summary>
        protected override bool CheckDeleteTargetInUse(TStructure target)
        {
            // 稼働中は使用中

            return target.Model.RunningStatus == RunningStatus.Active;
        }

        /// <summary>
        /// Adds the status bits and saves; when all requested bits are already set it returns
        /// without writing. For example with AgentLost set, marking AgentLost does nothing, while
        /// marking AgentLost|IrmLost adds IrmLost and writes.
        /// </summary>
        protected sealed override void MarkStatus(Machine model, ManagedSubStatus status)
        {
            if ((model.ManagedSubStatus & status) == status)
            {
                return;
            }
            model.ManagedSubStatus |= status;

            Cmdb.Dao.Machine.Update(model);
            Logger.Cmdb.Trace(Resource.Cmdb_Marked, model, status);
        }

        /// <summary>
        /// マシンモデルがデータセンターに配置されているか。
        /// </summary>
        /// <param name="machine"></param>
        /// <returns></returns>
        protected bool IsRelatedToDatacenter(Machine machine)
        {
            // True as soon as one physical group of the machine is a DataCenter.
            foreach (var g in Cmdb.Dao.PhysicalGroup.Enumerate(machine))
            {
                if (g.Type == PhysicalGroupType.DataCenter)
                {
                    return true;
                }
            }

            return false;
        }

        protected bool IsRelatedToVMManager(Machine machine)
        {
            // True as soon as one related manager passes Cmdb.IsVMManager.
            foreach (var m in Cmdb.Dao.Manager.Enumerate(machine))
            {
                if (Cmdb.IsVMManager(m))
                {
                    return true;
                }
            }

            return false;
        }

        protected override IEnumerable<Machine> EnumerateExisting()
        {
            // Candidates for matching are all stored machines.
            return this.Cmdb.Dao.Machine.Enumerate();
        }

        #endregion // 配下構造の生成・DB環境への反映処理・削除・更新の共通処理

        #region 構造が同じものであるか

        /// <summary>
        /// Order matters: both UUIDs set decides the result outright; otherwise a VM never matches
        /// a VM server or partition; then both extended UUIDs set decides; last, any shared NIC MAC
        /// address. For example two set but different UUIDs give false even if the machines share a
        /// MAC.
        /// </summary>
        public sealed override bool IsSameForCreate(Machine m, TStructure s)
        {
            if (m == null)
            {
                throw new ArgumentNullException("m");
            }
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            if (m.Uuid != Guid.Empty && s.Model.Uuid != Guid.Empty)
            {
                return Utility.EqualsUuid(m.Uuid, s.Model.Uuid);
            }

            if (IsVM(m) && CannotBeVM(s.Model)
                || IsVM(s.Model) && CannotBeVM(m))
            {
                return false;
            }

            if (m.ExtendedUuid != Guid.Empty && s.Model.ExtendedUuid != Guid.Empty)
            {
                return (m.ExtendedUuid == s.Model.ExtendedUuid);
            }

            // Without a collected parts group there are no collected MACs to compare, so there is
            // no match.
            if (s.PartsGroup == null)
            {
                return false;
            }

            List<string> localMacAddresses = null;
            // Stored MAC lists are cached per ElementId, so matching one collected structure
            // against many stored machines reads each machine's addresses once; the cache stops
            // growing at 10000 entries, after which uncached machines are read on every call.
            if (this.machineToMacAddress.ContainsKey(m.ElementId))
            {
                localMacAddresses = this.machineToMacAddress[m.ElementId];
            }
            else
            {
                localMacAddresses = new List<string>(Cmdb.Dao.Machine.EnumerateMacAddress(m));
                if (this.machineToMacAddress.Count < 10000)
                {
                    this.machineToMacAddress[m.ElementId] = localMacAddresses;
                }
            }

            foreach (var macAddress in localMacAddresses)
            {
                if (IsEmpty(macAddress))
                {
                    continue;
                }

                foreach (PartsStructure psTemp in s.PartsGroup.PartsCollection)
                {
                    // MACs compare through ToUpper, so aa-bb matches AA-BB; the NIC type check
                    // keeps HBA and other part addresses out of the comparison.
                    if (psTemp.Model.Type == PartsType.NIC
                        && !IsEmpty(macAddress)
                        && !IsEmpty(psTemp.Model.Address)
                        && macAddress.ToUpper() == psTemp.Model.Address.ToUpper())
                    {
                        // 一致した場合はキャッシュを削除
                        this.machineToMacAddress.Remove(m.ElementId);

                        // The matched machine's cache entry was just removed, so its addresses are
                        // read again on any later comparison.
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Create and update matching use the same rule in IsSame; null arguments throw
        /// ArgumentNullException.
        /// </summary>
        public sealed override bool IsSameForCreate(TStructure s1, TStructure s2)
        {
            if (s1 == null)
            {
                throw new ArgumentNullException("s1");
            }
            if (s2 == null)
            {
                throw new ArgumentNullException("s2");
            }

            return IsSame(s1, s2);
        }

        public sealed override bool IsSameForUpdate(TStructure s1, TStructure s2)
        {
            if (s1 == null)
            {
                throw new ArgumentNullException("s1");
            }
            if (s2 == null)
            {
                throw new ArgumentNullException("s2");
            }

            return IsSame(s1, s2);
        }

        /// <summary>
        /// Same order as the stored-machine overload, but both sides' MACs come from their
        /// collected parts groups and nothing is cached.
        /// </summary>
        private bool IsSame(TStructure s1, TStructure s2)
        {
            if (s1.Model.Uuid != Guid.Empty && s2.Model.Uuid != Guid.Empty)
            {
                return Utility.EqualsUuid(s1.Model.Uuid, s2.Model.Uuid);
            }

            if (IsVM(s1.Model) && CannotBeVM(s2.Model)
                || IsVM(s2.Model) && CannotBeVM(s1.Model))
            {
                return false;
            }

            if (s1.Model.ExtendedUuid != Guid.Empty && s2.Model.ExtendedUuid != Guid.Empty)
            {
                return (s1.Model.ExtendedUuid == s2.Model.ExtendedUuid);
            }

            // If either side lacks a parts group, MAC comparison is impossible and the structures
            // are treated as different.
            if (s1.PartsGroup == null || s2.PartsGroup == null)
            {
                return false;
            }

            // One shared NIC address is enough for a match; the nested loops compare every NIC
            // pair, so cost grows with the product of the two parts counts.
            foreach (PartsStructure ps1 in s1.PartsGroup.PartsCollection)
            {
                if (ps1.Model.Type == PartsType.NIC)
                {
                    foreach (PartsStructure ps2 in s2.PartsGroup.PartsCollection)
                    {
                        if (ps2.Model.Type == PartsType.NIC
                            && !IsEmpty(ps1.Model.Address)
                            && !IsEmpty(ps2.Model.Address)
                            && ps1.Model.Address.ToUpper() == ps2.Model.Address.ToUpper())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion // 構造が同じものであるか

        #region UUID以外の条件でのマシンのIS Same比較

        /// <summary>
        /// マシンごとのMACアドレスのキャッシュ
        /// </summary>
        private Dictionary<Guid, List<string>> machineToMacAddress = new Dictionary<Guid, List<string>>();

        /// <summary>
        /// VMになり得ないマシンか否かを判定します。
        /// </summary>
        private bool CannotBeVM(Machine machine)
        {
            // VM servers and partitions are the machines a VM may never match, so this guard runs
            // before the extended UUID and MAC comparisons.
            return IsVMServer(machine)
                || IsPartition(machine)
                ;
        }

        #endregion

        #region HBAのロケーションの設定

        /// <summary>
        /// Used for new machines: with no stored group, all addressed HBAs are numbered from 0.
        /// </summary>
        private void SetHbaLocation(ICollection<PartsStructure> partsCollection)
        {
            this.SetHbaLocation(partsCollection, null);
        }

        /// <summary>
        /// Clears every HBA location first, so an HBA without an address ends with no location.
        /// With a stored group, an address whose stored number is non-negative keeps that number;
        /// the remaining addressed HBAs are numbered together below.
        /// </summary>
        private void SetHbaLocation(ICollection<PartsStructure> partsCollection, PartsGroupStructure targetPartsGroup)
        {
            List<Parts> setLocationTargetHbas = new List<Parts>();

            int existingNumber;

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type != PartsType.Hba)
                {
                    continue;
                }

                ps.Model.Location = null;

                if (IsEmpty(ps.Model.Address))
                {
                    continue; // これ以上何もしない
                }

                if (targetPartsGroup != null)
                {
                    // 既存のHBA番号があればそれを流用する。
                    if ((existingNumber = targetPartsGroup.GetHbaNumber(ps.Model.Address)) >= 0)
                    {
                        ps.Model.Location = existingNumber.ToString();
                        continue;
                    }
                }

                setLocationTargetHbas.Add(ps.Model);
            }

            if (setLocationTargetHbas.Count <= 0)
            {
                return;
            }

            SetHbaLocation(setLocationTargetHbas, targetPartsGroup);
        }

        private void SetHbaLocation(List<Parts> hbas, PartsGroupStructure targetPartsGroup)
        {
            // ロケーションの決定の前に名前順に並び替えておく。
            if (hbas.Count > 1)
            {
                // Sorting by Name with culture-sensitive string.Compare makes the same set of
                // names receive numbers in the same order.
                hbas.Sort((p1, p2) => string.Compare(p1.Name, p2.Name));
            }

            if (targetPartsGroup == null)
            {
                SetHbaLocation(hbas);
                return;
            }

            // New numbers start after the stored maximum, or at 0 when MaxHbaNumber is negative.
            // For example stored maximum 3 and new HBAs named B and A: A gets 4, B gets 5.
            int label = targetPartsGroup.MaxHbaNumber < 0 ? 0 : targetPartsGroup.MaxHbaNumber + 1;

            
            // 順番通りにLOC値を割り振る。超えた場合は、後で、空いているLOC値を割り振る。
            List<Parts> hbasForLessReliableNumber = null;

            foreach (var hba in hbas)
            {
                // Numbers above maxHbaNumber (9999) are not handed out in sequence; those HBAs are
                // deferred to the gap-filling pass below.
                if (label > maxHbaNumber)
                {
                    if (hbasForLessReliableNumber == null)
                    {
                        hbasForLessReliableNumber = new List<Parts>();
                    }

                    hbasForLessReliableNumber.Add(hba);
                }
                else
                {
                    hba.Location = label.ToString();
                    label++;
                }
            }


            // 最大値に到達したパーツがあった場合、空いている番号を割り振る
            if (hbasForLessReliableNumber == null)
            {
                return;
            }

            // Deferred HBAs get the lowest numbers not in GetHbaNumbersInUse, scanning up from 0;
            // once the scan reaches 9999 it stops, and all remaining HBAs receive 9999. For
            // example with 0 and 1 in use, the first deferred HBA gets 2 and the next gets 3 if 3
            // is free.
            label = 0;

            {
                var hbaNumbersInUse = targetPartsGroup.GetHbaNumbersInUse();

                foreach (var hba in hbasForLessReliableNumber)
                {
                    while (label < maxHbaNumber && hbaNumbersInUse.Contains(label))
                    {
                        label++;
                    }

                    hba.Location = label.ToString();
                    if (label < maxHbaNumber)
                    {
                        label++;
                    }
                }
            }
        }

        /// <summary>
        /// Numbers from 0 in list order, stopping at 9999, so every HBA beyond the 10000th shares
        /// 9999.
        /// </summary>
        private void SetHbaLocation(List<Parts> hbas)
        {
            int label = 0;

            foreach (var hba in hbas)
            {
                hba.Location = label.ToString();
                if (label < maxHbaNumber)
                {
                    label++;
                }
            }
        }


        #endregion // HBAのロケーションの設定

        #region NICのロケーションの設定

        private void RemoveEmptyNic(ICollection<PartsStructure> partsCollection)
        {
            // Matches are gathered first and removed in a second pass, because removing while
            // enumerating a collection such as List breaks the enumeration.
            List<PartsStructure> toBeRemoved = new List<PartsStructure>();

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC && IsEmpty(ps.Model.Address))
                {
                    toBeRemoved.Add(ps);
                }
            }

            foreach (PartsStructure ps in toBeRemoved)
            {
                partsCollection.Remove(ps);
            }
        }

        /// <summary>
        /// Returns the first primary NIC's address, or null when no NIC is primary.
        /// </summary>
        private string GetPrimaryNicAddress(ICollection<PartsStructure> partsCollection)
        {
            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC && Cmdb.Builder.Parts.IsPrimary(ps.Model))
                {
                    return ps.Model.Address;
                }
            }

            return null;
        }

        // 基本的にはVMサーバーマシンに対して使用する
        private void SetNicLocationOnlyPrimary(ICollection<PartsStructure> partsCollection)
        {
            // Only the first NIC accepted by IsPrimary keeps its location; every other NIC,
            // including later primaries, has it cleared. If no NIC is primary, the first NIC is
            // made primary through MakePrimary after its location was cleared.
            bool primaryNicSelected = false;

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC)
                {
                    if (primaryNicSelected == false && Cmdb.Builder.Parts.IsPrimary(ps.Model))
                    {
                        primaryNicSelected = true;
                    }
                    else
                    {
                        ps.Model.Location = null;
                    }
                }
            }

            if (primaryNicSelected)
            {
                return;
            }

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC)
                {
                    Cmdb.Builder.Parts.MakePrimary(ps.Model);
                    break;
                }
            }
        }

        // 基本的にはVMサーバーマシンに対して使用する
        private void SetNicLocationOnlyPrimary(string primaryAddress, ICollection<PartsStructure> partsCollection)
        {
            // Without a known primary address, the collected NICs choose their own primary.
            if (IsEmpty(primaryAddress))
            {
                this.SetNicLocationOnlyPrimary(partsCollection);
                return;
            }

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC)
                {
                    // Addresses are compared with ==, so case must match, and every NIC with that
                    // address is made primary while all others lose their location.
                    if (ps.Model.Address == primaryAddress)
                    {
                        Cmdb.Builder.Parts.MakePrimary(ps.Model);
                    }
                    else
                    {
                        ps.Model.Location = null;
                    }
                }
            }
        }

        private void ClassifyPartsAsNicOrOther(
            ICollection<PartsStructure> partsCollection,
            out ICollection<PartsStructure> nicCollection, out ICollection<PartsStructure> notNicCollection)
        {
            // New lists are always returned, keeping the original order and leaving the input
            // collection unchanged.
            nicCollection = new List<PartsStructure>();
            notNicCollection = new List<PartsStructure>();

            foreach (PartsStructure ps in partsCollection)
            {
                if (ps.Model.Type == PartsType.NIC)
                {
                    nicCollection.Add(ps);
                }
                else
                {
                    notNicCollection.Add(ps);
                }
            }
        }

        #endregion // NICのロケーションの設定
    }

}
