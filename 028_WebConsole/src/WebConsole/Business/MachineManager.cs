/*
 * Forwards each machine operation one-to-one to the WcfClient service client, which this class
 * uses but does not declare. Arguments go through unchanged and the service's result comes
 * straight back. Every forwarding method has the same try/catch, so the only translation done here
 * is of FaultException. GetMachineSummary, the one method with logic of its own, calls
 * EnumerateMachineSummary through this class and so gets the same translation.
 * QuerySelectedMachine, in the machine-list half of this partial class, builds on QueryMachines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the machine operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public partial class MachineManager : AbstractManager, IMachineManager
    {
        /// <summary>
        /// A separate service call from ShutdownMachine further down; each id list is passed as
        /// given.
        /// </summary>
        public string AcpiShutdownMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.AcpiShutdownMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                // The fault is handed to the SSCException constructor; a TimeoutException, or a
                // CommunicationException that is not a FaultException, is not caught and reaches
                // the caller as is.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The info dictionary of string keys to int values goes to the service unchanged;
        /// RestoreMachine takes the same shape.
        /// </summary>
        public string BackupMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info)
        {
            try
            {
                return WcfClient.BackupMachine(machineIds, info);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Sets one physicalGroupId and one managedStatus for every machine in machineIds and
        /// returns nothing, so a caller learns of a failure only through an exception.
        /// </summary>
        public void ChangeMachinesManagedStatus(System.Guid[] machineIds, System.Guid physicalGroupId, ZenvoNor.ManagedStatus managedStatus)
        {
            try
            {
                WcfClient.ChangeMachinesManagedStatus(machineIds, physicalGroupId, managedStatus);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the same CollectTargetMap and CollectPriority pair as RefreshMachine, but applies
        /// it to tree nodes rather than machine ids.
        /// </summary>
        public string CollectGroup(TreeNodeItem[] treeNodeitemList, CollectTargetMap collectTargetRequest, CollectPriority priority)
        {
            try
            {
                return WcfClient.CollectGroup(treeNodeitemList, collectTargetRequest, priority);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// isForce and isOverwrite are forwarded as given; what they change is decided by the
        /// service.
        /// </summary>
        public string CreateMachineAccount(System.Guid machineId, MachineAccount machineAccount, TargetRange targetRange, Protocol[] protocols, bool isForce, bool isOverwrite)
        {
            try
            {
                return WcfClient.CreateMachineAccount(machineId, machineAccount, targetRange, protocols, isForce, isOverwrite);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Unlike most actions here, returns no service string; failures show only as exceptions.
        /// </summary>
        public void DeleteMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                WcfClient.DeleteMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string DumpMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.DumpMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The result is keyed by machine id, with one ScenarioSetting per machine for the given
        /// ScenarioPoint.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.ScenarioSetting> EnumerateBackupRestoreSettingByMachineIds(System.Guid[] machineIds, ZenvoNor.ScenarioPoint scenarioPoint)
        {
            try
            {
                return WcfClient.EnumerateBackupRestoreSettingByMachineIds(machineIds, scenarioPoint);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.MachineDetailCollection EnumerateDeletableMachineDetail()
        {
            try
            {
                return WcfClient.EnumerateDeletableMachineDetail();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The two flags and the ids are forwarded in order; the result groups access history
        /// details by machine id.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, MachineAccessHistoryDetail[]> EnumerateMachineAccessHistoryDetailNotGather(bool notCharged, bool needProfile, System.Guid[] ids)
        {
            try
            {
                return WcfClient.EnumerateMachineAccessHistoryDetailNotGather(notCharged, needProfile, ids);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns every account under parentId, while QueryMachineAccountByParentId below returns
        /// one for a given ConnectType.
        /// </summary>
        public ZenvoNor.Model.MachineAccount[] EnumerateMachineAccountByParentId(System.Guid parentId)
        {
            try
            {
                return WcfClient.EnumerateMachineAccountByParentId(parentId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Filters by managed status on the service side; QuerySelectedMachine instead filters for
        /// managed machines itself after QueryMachines.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagedStatus(ZenvoNor.ManagedStatus managedStatus)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByManagedStatus(managedStatus);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Lists the machines the service links to the given manager id.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByManagerId(System.Guid managerIdentifier)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByManagerId(managerIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Lists the machine details of one physical group; GetTagCloudClusterByPhysicalGroupId
        /// takes the same kind of id.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByPhysicalGroupId(System.Guid physicalGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByPhysicalGroupId(physicalGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the VM server's machine id and lists the machines the service ties to it.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection EnumerateMachineDetailByVMServerMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.EnumerateMachineDetailByVMServerMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The result is keyed by machine id; GetMachineSummary below reads a single entry from it.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.Model.MachineSummary> EnumerateMachineSummary(System.Guid[] machineIdentifiers, ZenvoNor.MachineSummaryScope scope)
        {
            try
            {
                return WcfClient.EnumerateMachineSummary(machineIdentifiers, scope);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>One machine's summary (EnumerateMachineSummary of that machine); null when the service has none.</summary>
        public ZenvoNor.Model.MachineSummary GetMachineSummary(System.Guid machineIdentifier, ZenvoNor.MachineSummaryScope scope)
        {
            ZenvoNor.Model.MachineSummary summary;
            // Example: for id A the request is {A}. If the dictionary comes back as {A: s},
            // TryGetValue sets summary to s; if A is missing, summary keeps its default.
            EnumerateMachineSummary(new System.Guid[] { machineIdentifier }, scope).TryGetValue(machineIdentifier, out summary);
            return summary;
        }

        public ZenvoNor.Model.OsServiceSetting[] EnumerateOsServiceSettingByMachineId(System.Guid machineId)
        {
            try
            {
                return WcfClient.EnumerateOsServiceSettingByMachineId(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns a MachineCollection, not the MachineDetail lists most other queries here return.
        /// </summary>
        public ZenvoNor.Model.MachineCollection EnumerateRunningMachineByServerGroupId(System.Guid serverGroupIdentifier)
        {
            try
            {
                return WcfClient.EnumerateRunningMachineByServerGroupId(serverGroupIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// An array of pairs rather than a Dictionary, so it can carry the same Protocol more than
        /// once and keeps the service's order.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<ZenvoNor.Model.Protocol, ZenvoNor.ProtocolStatus>[] EnumerateTargetProtocolByAccount(System.Guid machineId, ZenvoNor.ConnectType type)
        {
            try
            {
                return WcfClient.EnumerateTargetProtocolByAccount(machineId, type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Fetches only the top tree nodes for the view type; CollectGroup takes TreeNodeItem
        /// arrays of this type.
        /// </summary>
        public ZenvoNor.DataAccess.TreeNodeItem[] EnumerateTreeNodeItemTop(ZenvoNor.DataAccess.ViewType viewType)
        {
            try
            {
                return WcfClient.EnumerateTreeNodeItemTop(viewType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns string pairs as the service builds them; no keys are checked here.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetConsoleInfo(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetConsoleInfo(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Maps a physical machine id to its logical machine; GetPhysicalMachine goes the other
        /// way.
        /// </summary>
        public ZenvoNor.Model.Machine GetLogicalMachine(System.Guid physicalMachineId)
        {
            try
            {
                return WcfClient.GetLogicalMachine(physicalMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Looks a machine up by server definition id rather than by machine id.
        /// </summary>
        public ZenvoNor.Model.Machine GetMachineByServerDefinitionId(System.Guid serverDefinitionIdentifier)
        {
            try
            {
                return WcfClient.GetMachineByServerDefinitionId(serverDefinitionIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the MachineDetail for one id; QueryMachines gives the same type for a list.
        /// </summary>
        public ZenvoNor.Model.MachineDetail GetMachineDetailByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetMachineDetailByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string GetMachinePrimaryMacAddress(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetMachinePrimaryMacAddress(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.MachineSettings GetMachineSettingsByMachineId(System.Guid machineId)
        {
            try
            {
                return WcfClient.GetMachineSettingsByMachineId(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Gives one path string per ViewType for the machine, keyed by ViewType.
        /// </summary>
        public System.Collections.Generic.Dictionary<ZenvoNor.DataAccess.ViewType, string> GetMachineViewPath(System.Guid machineId)
        {
            try
            {
                return WcfClient.GetMachineViewPath(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.Machine GetPhysicalMachine(System.Guid logicalMachineId)
        {
            try
            {
                return WcfClient.GetPhysicalMachine(logicalMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The reverse of GetMachineByServerDefinitionId: a machine id goes in and a
        /// ServerDefinition comes out.
        /// </summary>
        public ZenvoNor.Model.ServerDefinition GetServerDefinitionByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetServerDefinitionByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string GetTagByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.GetTagByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns a ticket string from the service; this class only passes it along and keeps no
        /// copy.
        /// </summary>
        public string GetTicketForFileTransfer()
        {
            try
            {
                return WcfClient.GetTicketForFileTransfer();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Finds the virtual manager of a VM server from that server's machine id.
        /// </summary>
        public ZenvoNor.Model.Manager GetVirtualManagerByVMServerMachineId(System.Guid vmServerMachineIdentifier)
        {
            try
            {
                return WcfClient.GetVirtualManagerByVMServerMachineId(vmServerMachineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// LedTurnOnMachine and LedTurnOffMachine take id lists and return the service's string,
        /// like the power actions.
        /// </summary>
        public string LedTurnOffMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.LedTurnOffMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string LedTurnOnMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.LedTurnOnMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// PowerCycleMachine and the PowerOff, PowerOn, Reboot, Reset, Shutdown, Startup and
        /// Suspend methods below each forward a whole id list, so one call acts on all selected
        /// machines.
        /// </summary>
        public string PowerCycleMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.PowerCycleMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string PowerOffMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.PowerOffMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string PowerOnMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.PowerOnMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns a Machine, while QueryMachines below returns MachineDetail entries.
        /// </summary>
        public ZenvoNor.Model.Machine QueryMachine(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.QueryMachine(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.UniversalConnector.HardwarePartsStatus[] EnumerateHardwarePartsStatus(System.Guid machineId)
        {
            try
            {
                return WcfClient.EnumerateHardwarePartsStatus(machineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Returns the one account for a ConnectType, as opposed to the full list from
        /// EnumerateMachineAccountByParentId.
        /// </summary>
        public ZenvoNor.Model.MachineAccount QueryMachineAccountByParentId(System.Guid parentId, ZenvoNor.ConnectType type)
        {
            try
            {
                return WcfClient.QueryMachineAccountByParentId(parentId, type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// QuerySelectedMachine relies on this method; a null result from the service is turned
        /// into an empty collection there, not here.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection QueryMachines(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.QueryMachines(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string RebootMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.RebootMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// isSync is forwarded along with the collect map and priority; whether the call waits is
        /// up to the service.
        /// </summary>
        public string RefreshMachine(System.Guid[] machineIdentifierList, CollectTargetMap collectTargetRequest, CollectPriority priority, bool isSync)
        {
            try
            {
                return WcfClient.RefreshMachine(machineIdentifierList, collectTargetRequest, priority, isSync);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string ResetMachine(System.Guid[] machineIds)
        {
            try
            {
                return WcfClient.ResetMachine(machineIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the same string-to-int info dictionary as BackupMachine.
        /// </summary>
        public string RestoreMachine(System.Guid[] machineIds, System.Collections.Generic.Dictionary<string, int> info)
        {
            try
            {
                return WcfClient.RestoreMachine(machineIds, info);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// searchString goes to the service untouched, with no trimming or empty check here;
        /// isRunningMachine is forwarded as given.
        /// </summary>
        public ZenvoNor.Model.MachineDetailCollection Search(string searchString, bool isRunningMachine)
        {
            try
            {
                return WcfClient.Search(searchString, isRunningMachine);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string ShutdownMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.ShutdownMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string StartupMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.StartupMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public string SuspendMachine(System.Guid[] machineIdentifierList)
        {
            try
            {
                return WcfClient.SuspendMachine(machineIdentifierList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Sends the whole Machine object and returns nothing.
        /// </summary>
        public void UpdateMachine(ZenvoNor.Model.Machine machine)
        {
            try
            {
                WcfClient.UpdateMachine(machine);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the account update as one UpdateMachineAccountSpec and returns the service's
        /// string.
        /// </summary>
        public string UpdateMachineAccountEx(UpdateMachineAccountSpec spec)
        {
            try
            {
                return WcfClient.UpdateMachineAccountEx(spec);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Writes one OsServiceSetting; EnumerateOsServiceSettingByMachineId above reads these
        /// settings per machine.
        /// </summary>
        public void UpdateOsServiceSetting(ZenvoNor.Model.OsServiceSetting setting)
        {
            try
            {
                WcfClient.UpdateOsServiceSetting(setting);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
