/*
 * Implements the migrate machine command by turning two machine paths and a few flag options into
 * one move request and returning the server's task id. ParseParams must run first: it resets every
 * field to its default, checks for exactly two positional values and applies the options through
 * OptionCheck. Invoke then reads those fields in MoveMachine2, which resolves the source VM and
 * destination machine to ids through Utility and the proxy, and finds the VM server machine for
 * the source. Every failed lookup ends in an ArgumentException whose message names SourceName,
 * DestinationName or DatastoreName. Unlike the move command, it sends isMigrate true, isMove false
 * and the quick-mode flag.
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
    /// migratemachine command
    /// </summary>
    [CommandAttribute("migratemachine", Alias = "migrate machine")]
    [CommandAttribute("migrate machine", Help = "COMMANDMigrateMachine", Description = "TargetMigrateMachine")]
    [CommandConstantsAttribute(MinParamNumber = 2,
    MaxParamNumber = 5,
    Options = new string[] { "-n", "-q", "-ignorerule"},
    PollingInterval = 3000)]
    internal class MigrateMachine : CommandBase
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
        /// クイックモードフラグ
        /// </summary>
        private bool isQuick;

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
            // Forward slashes become backslashes so either separator can be typed; for example
            // "Grp/Sub/vm1" becomes "Grp\Sub\vm1", which MoveMachine2 later splits on backslash.
            this.sourceGroupPath = this.CommandParams[0].Replace("/", "\\");
            this.destGroupPath = this.CommandParams[1].Replace("/", "\\");
            // Defaults are set again on every parse. The options handled below can only turn
            // autoPowerOn off and isQuick or ignoreRule on; none of them changes datastoreName or
            // the migrate/move pair.
            this.datastoreName = "";
            this.isMigrate = true;
            this.isMove = false;
            this.autoPowerOn = true;
            this.isQuick = false;
            this.ignoreRule = false;

            //Parameter check
            if (this.CommandParams.Length != 2) { //[VM03801]
                // Any positional count other than two, source and destination, stops parsing with
                // the parameter-number message.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // Option keys are checked one by one; the first failure stops parsing, and its message
            // becomes ParameterCheckErrorString.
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
            // Returns the task id from the server as is; lookup failures come out of MoveMachine2
            // as ArgumentException, not as a null id.
            return this.MoveMachine2();
        }

        // Source and destination are resolved in the same order: full path, split into names, id
        // lookup, ambiguity check, then QueryMachine to confirm the machine exists. After that it
        // optionally finds a datastore, finds the source's VM server machine and submits the move.
        private String MoveMachine2()
        {
            ViewType dispType = ViewType.VirtualView;

            string fullPath = "";
            int matchingCount = 0;
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;


            Guid vmid = Guid.Empty;
            // GetFullPath also hands back the view type through dispType, which is passed on to
            // GetMachineId together with the names. An empty path is reported as a format error.
            fullPath = Utility.GetFullPath(this.sourceGroupPath, out dispType);
            if (String.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "SourceName", this.sourceGroupPath));
            }
            // "\Grp\Sub\vm1" splits into ["Grp", "Sub", "vm1"]; RemoveEmptyEntries drops the empty
            // pieces from leading or doubled backslashes, so the last element is the name logged
            // later.
            string[] pathList = fullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            vmid = Utility.GetMachineId(dispType, pathList, out matchingCount);
            if (vmid == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "SourceName", this.sourceGroupPath));
            }
            // A non-empty id can still come with several matches; more than one is refused instead
            // of acting on whichever id was returned.
            if (matchingCount > 1)
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.SameMachineNameExist, this.sourceGroupPath));
            }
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

            // Reset before the destination search. The call assigns the out parameter in any case.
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
            // Runs only when a datastore name is set. It scans the destination's partitions, keeps
            // entries whose Type has the DataStore bit and a non-empty name, and takes the id of
            // the first case-insensitive name match. If nothing matches, it raises NotFound.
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


            // The first argument of the move is the VM server machine the proxy returns for the VM
            // id, not the VM itself. With none, it raises NotFound.
            MachineDetail sourceMachineDetail = proxy.GetVMServerMachineByVMMachineId(vmid);

            if (sourceMachineDetail == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source VMServer Machine", this.sourceGroupPath));
            }

            // The "B" format writes each Guid in braces; when no datastore name was given, the
            // datastore id logged below is Guid.Empty.
            Logger.DebugLogging(string.Format("Source      Machine Name:{0}, ID: {1}", pathList[pathList.Length - 1], vmid.ToString("B")));
            Logger.DebugLogging(string.Format("Source  VMS Machine Name:{0}, ID: {1}", sourceMachineDetail.Machine.Name, sourceMachineDetail.Machine.Identifier.ToString("B")));
            Logger.DebugLogging(string.Format("Destination Machine Name:{0}, ID: {1}", groupNameArray[groupNameArray.Length - 1], machineId.ToString("B")));
            Logger.DebugLogging(string.Format("Datastore Name:{0}, ID: {1}", this.datastoreName, datastoreId.ToString("B")));

            Logger.DebugLogging(string.Format("isMigrate:{0}", this.isMigrate));
            Logger.DebugLogging(string.Format("isMove:{0}", this.isMove));
            Logger.DebugLogging(string.Format("AutoPowerOn:{0}", this.autoPowerOn));
            Logger.DebugLogging(string.Format("isQuick:{0}", this.isQuick));
            Logger.DebugLogging(string.Format("ignoreRule:{0}", this.ignoreRule));


            // Arguments are positional: the source VM server id, the destination id, a one-element
            // array holding the VM id, the datastore id, and then the flags. This command passes
            // false seventh, tenth and eleventh, and isQuick ninth, where the move command passes
            // false.
            string taskId = proxy.MoveVirtualMachine(
                sourceMachineDetail.Machine.Identifier,
                machineId,
                new Guid[] { vmid },
                datastoreId,
                this.isMigrate,
                this.isMove,
                false,
                this.autoPowerOn,
                this.isQuick,
                false,
                false,
                this.ignoreRule);

            return taskId;
        }
        // Lowers the option with the current culture for the switch, but reads its values with op1
        // as typed: "-Q" matches case "-q" and looks up OptionParamTable["-Q"]. All three options
        // are plain flags, so any value after one is a format error, and an unknown option gets
        // InvalidValueError naming it as typed.
        private bool OptionCheck(string op1, out string errMessage)
        {
            string op = op1.ToLower(CultureInfo.CurrentCulture);
            errMessage = string.Empty;
            switch (op)
            {
                case "-n":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-n");
                        return false;
                    }
                    this.autoPowerOn = false;
                    break;
                case "-q":
                    if (this.OptionParamTable[op1].Length != 0)
                    {
                        errMessage = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", "-q");
                        return false;
                    }
                    this.isQuick = true;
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
