/*
 * Declares the machine contract: power, LED and dump actions, backup and restore, inventory reads
 * by group, manager or VM server, accounts and protocols, OS services, tags and search.
 * Power-style actions take an array of machine ids and return a string, so one call covers a
 * batch. Being partial, the interface may be declared in pieces that together form one interface,
 * and an implementing class must supply every member.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The machine operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public partial interface IMachineManager
    {
        string AcpiShutdownMachine(System.Guid[] machineIdentifierList);
        /// <summary>
        /// info is a string-to-int dictionary. RestoreMachine and the group and scenario batch
        /// calls take the same shape.
        /// </summary>
        string BackupMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);
        /// <summary>
        /// Applies one managed status to all the listed machines, with a single physical group id.
        /// </summary>
        void ChangeMachinesManagedStatus(System.Guid[] machineIds, System.Guid physicalGroupId, ZenvoNor.ManagedStatus managedStatus);
        string CollectGroup(TreeNodeItem[] treeNodeitemList, CollectTargetMap collectTargetRequest, CollectPriority priority);
        string CreateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, Protocol[] protocols, bool isForce, bool isOverwrite);
        void DeleteMachine(System.Guid[] machineIdentifierList);
        string DumpMachine(System.Guid[] machineIdentifierList);
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(System.Guid[] machineIds, ZenvoNor.ScenarioPoint scenarioPoint);
        ZenvoNor.Model.MachineDetailCollection EnumerateDeletableMachineDetail();
        /// <summary>
        /// The result maps each machine id to an array of its history details. notCharged and
        /// needProfile are passed as two flags.
        /// </summary>
        System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailNotGather(bool notCharged, bool needProfile, System.Guid[] ids);
        ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByParentId(System.Guid parentId);
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagedStatus(ZenvoNor.ManagedStatus managedStatus);
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagerId(System.Guid managerIdentifier);
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier);
        ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByVMServerMachineId(System.Guid machineIdentifier);
        /// <summary>
        /// Batch form of GetMachineSummary: one scope applies to every id, and the result is keyed
        /// by machine id.
        /// </summary>
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummary(System.Guid[] machineIdentifiers, ZenvoNor.MachineSummaryScope scope);
        ZenvoNor.Model.MachineSummary GetMachineSummary(System.Guid machineIdentifier, ZenvoNor.MachineSummaryScope scope);
        ZenvoNor.Model.OsServiceSetting[] EnumerateOsServiceSettingByMachineId(System.Guid machineId);
        ZenvoNor.Model.MachineCollection EnumerateRunningMachineByServerGroupId(System.Guid serverGroupIdentifier);
        /// <summary>
        /// Returns an array of pairs rather than a dictionary, so nothing in the type keeps the
        /// protocols distinct.
        /// </summary>
        System.Collections.Generic.KeyValuePair<ZenvoNor.Model.Protocol, ZenvoNor.ProtocolStatus>[] EnumerateTargetProtocolByAccount(System.Guid machineId, ZenvoNor.ConnectType type);
        /// <summary>
        /// ITreeProviderManager declares this with the same signature. One class implementing both
        /// satisfies both with a single public method.
        /// </summary>
        ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType);
        System.Collections.Generic.Dictionary<string, string> GetConsoleInfo(System.Guid machineIdentifier);
        /// <summary>
        /// GetLogicalMachine and GetPhysicalMachine go in opposite directions: one takes a physical
        /// machine id, the other a logical machine id.
        /// </summary>
        ZenvoNor.Model.Machine GetLogicalMachine(System.Guid physicalMachineId);
        ZenvoNor.Model.Machine GetMachineByServerDefinitionId(System.Guid serverDefinitionIdentifier);
        ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier);
        string GetMachinePrimaryMacAddress(System.Guid machineIdentifier);
        ZenvoNor.Model.MachineSettings GetMachineSettingsByMachineId(System.Guid machineId);
        System.Collections.Generic.Dictionary<ZenvoNor.DataAccess.ViewType, string> GetMachineViewPath(System.Guid machineId);
        ZenvoNor.Model.Machine GetPhysicalMachine(System.Guid logicalMachineId);
        ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier);
        string GetTagByMachineId(System.Guid machineIdentifier);
        string GetTicketForFileTransfer();
        ZenvoNor.Model.Manager GetVirtualManagerByVMServerMachineId(System.Guid vmServerMachineIdentifier);
        string LedTurnOffMachine(System.Guid[] machineIdentifierList);
        string LedTurnOnMachine(System.Guid[] machineIdentifierList);
        string PowerCycleMachine(System.Guid[] machineIdentifierList);
        string PowerOffMachine(System.Guid[] machineIds);
        string PowerOnMachine(System.Guid[] machineIds);
        ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier);
        /// <summary>The states of the machine's parts (the service's EnumerateHardwarePartsStatus).</summary>
        ZenvoNor.UniversalConnector.HardwarePartsStatus[] EnumerateHardwarePartsStatus(System.Guid machineId);
        /// <summary>
        /// The parent id and the connection type together select one account.
        /// </summary>
        ZenvoNor.Model.MachineAccount QueryMachineAccountByParentId(System.Guid parentId, ZenvoNor.ConnectType type);
        ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList);
        string RebootMachine(System.Guid[] machineIdentifierList);
        /// <summary>
        /// Takes the same CollectTargetMap and CollectPriority kinds as CollectGroup, plus an
        /// isSync flag.
        /// </summary>
        string RefreshMachine(System.Guid[] machineIdentifierList, CollectTargetMap collectTargetRequest, CollectPriority priority, bool isSync);
        string ResetMachine(System.Guid[] machineIds);
        string RestoreMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info);
        ZenvoNor.Model.MachineDetailCollection Search(string searchString, bool isRunningMachine);
        string ShutdownMachine(System.Guid[] machineIdentifierList);
        string StartupMachine(System.Guid[] machineIdentifierList);
        string SuspendMachine(System.Guid[] machineIdentifierList);
        void UpdateMachine(ZenvoNor.Model.Machine machine);
        /// <summary>
        /// Takes all its inputs as one spec object, unlike CreateMachineAccount's separate
        /// arguments.
        /// </summary>
        string UpdateMachineAccountEx(UpdateMachineAccountSpec spec);
        void UpdateOsServiceSetting(ZenvoNor.Model.OsServiceSetting setting);
    }
}
