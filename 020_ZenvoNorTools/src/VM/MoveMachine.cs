/*
 * Implements the move machine command, reachable as movevm, movemachine or move machine.
 * ParseParams stores two paths and the options into fields. Invoke then resolves the source VM and
 * the destination machine, optionally a named datastore on the destination, and the VM server
 * machine and virtual managers on both sides, and submits the move through the proxy, returning
 * its task id. It follows the same resolution steps as the migrate command but sends isMove true
 * and supports -datastore, -s and -onlysystemdisk. It also adds manager checks that only apply
 * when source and destination are under different managers.
 */
using System;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Management;
using System.Globalization;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// movemachine command
    /// </summary>
    [CommandAttribute("movevm", Alias = "move machine")]
    [CommandAttribute("movemachine", Alias = "move machine")]
    [CommandAttribute("move machine", Help = "COMMANDMoveMachine", Description = "TargetMoveMachine")]
    [CommandConstantsAttribute(MinParamNumber = 2,
    MaxParamNumber = 8,
    Options = new string[] { "-datastore", "-n", "-s", "-onlysystemdisk", "-ignorerule" },
    PollingInterval = 3000)]
    internal class MoveMachine : CommandBase
    {
        /// <summary>
        /// 移動先グループ
        /// </summary>
        private String destGroupPath;

        /// <summary>
        /// 移動元グループ
        /// </summary>
        private String sourceGroupPath;

        /// <summary>
        /// データストア名
        /// </summary>
        private String datastoreName;

        /// <summary>
        /// 移動フラグ
        /// </summary>
        private bool isMigrate;

        /// <summary>
        /// 移動フラグ
        /// </summary>
        private bool isMove;

        /// <summary>
        /// 起動オプション
        /// </summary>
        private bool autoPowerOn;

        /// <summary>
        /// シャットダウンオプション
        /// </summary>
        private bool withShutdown;

        /// <summary>
        /// システムディスクオプション
        /// </summary>
        private bool isOnlySystemDisk;

        /// <summary>
        /// Filter機能を無視させるか
        /// </summary>
        private bool ignoreRule;

        /// <summary>
        /// parameter の解析
        /// </summary>
        /// <param name="args">argument string</param>
        /// <returns>true if parse success</returns>
        protected override bool ParseParams(string[] args)
        {
            // Either slash separator is accepted: "Grp/vm1" is stored as "Grp\vm1" and split on
            // backslash in MoveMachine2.
            this.sourceGroupPath = this.CommandParams[0].Replace("/", "\\");
            this.destGroupPath = this.CommandParams[1].Replace("/", "\\");
            // Every parse starts from these defaults: no datastore, power on afterwards, with
            // shutdown, whole disk set, rules applied. The options in OptionCheck only flip them
            // one way.
            this.datastoreName = "";
            this.isMove = true;
            this.isMigrate = false;
            this.autoPowerOn = true;
            this.withShutdown = true;
            this.isOnlySystemDisk = false;
            this.ignoreRule = false;

            //Parameter check
            if (this.CommandParams.Length != 2) { //[VM03701]
                // Options are checked only after exactly two positional values, source and
                // destination, are confirmed.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // The first option that fails stops parsing, and its message is kept in
            // ParameterCheckErrorString.
            foreach (string option in OptionParamTable.Keys)
            {
                string errMessage;
                if (!this.OptionCheck(option, out errMessage))
                {
                    this.ParameterCheckErrorString = errMessage;
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// 　コマンド処理を呼び出す。
        /// </summary>
        /// <returns>Task Id</returns>
        protected override String Invoke()
        {
            // The task id comes straight from MoveMachine2; every lookup failure is raised there
            // as an ArgumentException.
            return this.MoveMachine2();
        }

        // Resolves the source VM and the destination by path, validates a datastore name if one
        // was given, and finds the source VM server machine and both virtual managers. It then
        // applies the cross-manager rules and only after that submits the move. Any failure before
        // the final call throws, so no move is requested.
        private String MoveMachine2()
        {
            ViewType dispType = ViewType.VirtualView;

            string fullPath = "";
            int matchingCount = 0;
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;


            Guid vmid = Guid.Empty;
            // dispType is filled by GetFullPath and reused with the split names; an empty full
            // path is a format error for SourceName.
            fullPath = Utility.GetFullPath(this.sourceGroupPath, out dispType);
            if (String.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "SourceName", this.sourceGroupPath));
            }
            // Empty segments are dropped, so "\Grp\\vm1" gives ["Grp", "vm1"], and the last
            // element serves as the VM name in the log.
            string[] pathList = fullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            vmid = Utility.GetMachineId(dispType, pathList, out matchingCount);
            if (vmid == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "SourceName", this.sourceGroupPath));
            }
            // An id with more than one match means the name is ambiguous, so the command stops
            // instead of moving the wrong machine.
            if (matchingCount > 1)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.SameMachineNameExist, this.sourceGroupPath));
            }
            // Existence is confirmed by querying the machine itself; a null result counts as an
            // invalid source value.
            ZenvoNor.Model.Machine sourceMachine = Context.Instance.Proxy.QueryMachine(vmid);
            if (sourceMachine == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "SourceName", this.sourceGroupPath));
            }

            Guid machineId = Guid.Empty;
            fullPath = Utility.GetFullPath(this.destGroupPath, out dispType);
            if (String.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "DestinationName", this.destGroupPath));
            }
            string[] groupNameArray = fullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // Reset before reuse for the destination lookup; GetMachineId sets it through the out
            // parameter anyway.
            matchingCount = 0;
            machineId = Utility.GetMachineId(dispType, groupNameArray, out matchingCount);
            if (machineId == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DestinationName", this.destGroupPath));
            }
            if (matchingCount > 1)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.SameMachineNameExist, this.destGroupPath));
            }
            ZenvoNor.Model.Machine destMachine = Context.Instance.Proxy.QueryMachine(machineId);
            if (destMachine == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "DestinationName", this.destGroupPath));
            }

            Guid datastoreId = Guid.Empty;
            // Only a -datastore value enters this block; otherwise datastoreId stays Guid.Empty
            // and is sent as such. For example, "-datastore DS1" matches a partition named "ds1",
            // because the comparison ignores case. Only partitions flagged DataStore with a name
            // are considered, and the first match wins.
            if (!String.IsNullOrEmpty(this.datastoreName))
            {
                Collection<DiskPartition> diskpartList = proxy.EnumerateDiskPartitionByMachineId(machineId);

                foreach (DiskPartition entry in diskpartList)
                {
                    if ((entry.Type & DiskType.DataStore) == DiskType.DataStore && !String.IsNullOrEmpty(entry.Name))
                    {
                        Logger.DebugLogging("Datastore Name : " + entry.Name);
                        if (entry.Name.Equals(this.datastoreName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            datastoreId = entry.Identifier;
                            break;
                        }
                    }
                }
                if (datastoreId == Guid.Empty)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DatastoreName", this.datastoreName));
                }
            }


            // The move is addressed from the VM server machine the proxy returns for the VM id;
            // without one, the source cannot be named, so it raises NotFound.
            MachineDetail sourceMachineDetail = proxy.GetVMServerMachineByVMMachineId(vmid);

            if (sourceMachineDetail == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source VMServer Machine", this.sourceGroupPath));
            }

            // Ids are logged in braced "B" form next to the last path segment of each side.
            Logger.DebugLogging(string.Format("Source      Machine Name:{0}, ID: {1}", pathList[pathList.Length - 1], vmid.ToString("B")));
            Logger.DebugLogging(string.Format("Source  VMS Machine Name:{0}, ID: {1}", sourceMachineDetail.Machine.Name, sourceMachineDetail.Machine.Identifier.ToString("B")));
            Logger.DebugLogging(string.Format("Destination Machine Name:{0}, ID: {1}", groupNameArray[groupNameArray.Length - 1], machineId.ToString("B")));
            Logger.DebugLogging(string.Format("Datastore Name:{0}, ID: {1}", this.datastoreName, datastoreId.ToString("B")));

            Logger.DebugLogging(string.Format("isMigrate:{0}", this.isMigrate));
            Logger.DebugLogging(string.Format("isMove:{0}", this.isMove));
            Logger.DebugLogging(string.Format("AutoPowerOn:{0}", this.autoPowerOn));
            Logger.DebugLogging(string.Format("isStorage:{0}", this.withShutdown));
            Logger.DebugLogging(string.Format("isOnlySystemDisk:{0}", this.isOnlySystemDisk));
            Logger.DebugLogging(string.Format("ignoreRule:{0}", this.ignoreRule));

            // The source manager comes from the VM id, while the destination manager is looked up
            // with the destination machine id treated as a VM server machine id; either missing
            // raises NotFound.
            Manager sourceManager = proxy.GetVirtualManagerByVMMachineId(vmid);

            if (sourceManager == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source VMServer Machine", this.sourceGroupPath));
            }

            Logger.DebugLogging(string.Format("Source  Manager:{0}, ID: {1}", sourceManager.HostName, sourceManager.Identifier.ToString("B")));

            Manager destManager = proxy.GetVirtualManagerByVMServerMachineId(machineId);

            if (destManager == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DestinationName", this.destGroupPath));
            }

            Logger.DebugLogging(string.Format("Destination  Manager:{0}, ID: {1}", destManager.HostName, destManager.Identifier.ToString("B")));
            // Equal manager ids skip every check below. Across managers, a destination whose type
            // is not VirtualCenter is refused, and the source type must then equal the destination
            // type. -onlysystemdisk is also refused, so a move between two VirtualCenter managers
            // passes only without that option.
            if (sourceManager.Identifier != destManager.Identifier)
            {
                // 移動先の判定
                if (destManager.Type != ManagerType.VirtualCenter || destManager.Type == ManagerType.HyperVCluster)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "DestinationName", this.destGroupPath));
                }
                // マネージャのタイプ判定
                if (sourceManager.Type != destManager.Type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "DestinationName", this.destGroupPath));
                }
                if (this.isOnlySystemDisk)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-onlysystemdisk"));
                }
            }
            // Positional arguments: source VM server id, destination id, one-element VM id array
            // and datastore id, then the flags. This command passes false seventh and ninth,
            // withShutdown tenth and isOnlySystemDisk eleventh, where the migrate command puts
            // isQuick ninth and false tenth and eleventh.
            string taskId = proxy.MoveVirtualMachine(
                sourceMachineDetail.Machine.Identifier,
                machineId,
                new Guid[] { vmid },
                datastoreId,
                this.isMigrate,
                this.isMove,
                false,
                this.autoPowerOn,
                false,
                this.withShutdown,
                this.isOnlySystemDisk,
                this.ignoreRule);

            return taskId;
        }
        // The option is lowered with the current culture for matching, while its values are read
        // with the key as typed. Flag options must carry no value, or a format error names them.
        // -datastore is the only option that takes a value, and an unrecognised option gets
        // InvalidValueError.
        private bool OptionCheck(string op1, out string errMessage)
        {
            string op = op1.ToLower(CultureInfo.CurrentCulture);
            errMessage = string.Empty;
            switch (op)
            {
                case "-datastore":
                    // -datastore needs exactly one value: none is a format error, and more than
                    // one returns the message asking for DatastoreName in double quotation. With
                    // "-datastore DS1", datastoreName becomes "DS1".
                    if (this.OptionParamTable[op1].Length == 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-datastore");
                        return false;
                    }
                    if (this.OptionParamTable[op1].Length > 1)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.NeedDoubleQuotation, "DatastoreName");
                        return false;
                    }
                    this.datastoreName = this.OptionParamTable[op1][0];
                    break;
                case "-n":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-n");
                        return false;
                    }
                    this.autoPowerOn = false;
                    break;
                case "-s":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-s");
                        return false;
                    }
                    this.withShutdown = false;
                    break;
                case "-onlysystemdisk":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-onlysystemdisk");
                        return false;
                    }
                    this.isOnlySystemDisk = true;
                    break;
                case "-ignorerule":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-ignorerule");
                        return false;
                    }
                    this.ignoreRule = true;
                    break;
                default:
                    errMessage = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", op1);
                    return false;
            }

            return true;
        }
    }

}
