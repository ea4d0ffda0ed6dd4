/*
 * Implements "evacuate machine", which moves workload off a machine named by path. ParseParams
 * turns the source path and an optional destination path into path segments plus a view type, and
 * the flag options into booleans and a list of move methods. Invoke resolves both paths to machine
 * IDs and branches on the source machine's type. A VM server is evacuated through
 * FailoverVMServer, with or without a destination, while a virtual machine is moved by
 * MoveVirtualMachine from its hosting VM server to a required destination. Options that don't fit
 * the chosen branch throw ArgumentException before any move is requested.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [Command("evacuatemachine", Alias = "evacuate machine")]
    [Command("evacuate machine", Help = "COMMANDEvacuateMachine", Description = "TargetEvacuateMachine")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 9, PollingInterval = 3000,
        Options = new string[] { "-all", "-migration", "-move", "-failover", "-q", "-s", "-onlysystemdisk", "-ignorerule", "-reboot" })]
    class EvacuateMachine : CommandBase
    {
        // These constants serve both as case labels in ParseParams and as arguments to
        // GetMoveMethodParameter, so both sides compare against the same spelling.
        const string keyMigrationFlag = "-migration";
        const string keyMoveFlag = "-move";
        const string keyFailoverFlag = "-failover";

        string groupPath;
        string destinationName;
        // Path segments of the source and destination paths, which GetMachineId uses to locate the
        // machines.
        string[] groupList;
        string[] destinationList; 
        bool allFlg;
        bool destinationFlg;
        // Resolved machine identifiers; Guid.Empty means "not resolved".
        Guid sourceData;
        Guid destinationData;
        // View types returned by GetFullPath for the source and destination paths, and passed back
        // into GetMachineId.
        ViewType viewType;
        ViewType viewType2;
        bool quickMigrationFlg;
        bool storageMigrationFlg;
        bool onlySystemDiskFlg;
        bool ignoreRuleFlg;
        bool dependentRebootFlg;
        // Collects whichever of -migration, -move and -failover were given, so the combination can
        // be interpreted later.
        List<string> moveOptions;


        /// <summary>
        /// Parameter setting
        /// </summary>
        /// <param name="args"></param>
        protected override bool ParseParams(string[] args)
        {
            groupPath = null;
            groupList = null;
            destinationName = null;
            destinationList = null;
            destinationFlg = false;
            quickMigrationFlg = false;
            storageMigrationFlg = false;
            onlySystemDiskFlg = false;
            ignoreRuleFlg = false;
            dependentRebootFlg = false;
            moveOptions = new List<string>();

            // Only the source path and an optional destination path are accepted as positional
            // parameters; a third one is an error.
            if (this.CommandParams.Length > 2)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            this.groupPath = CommandParams[0].Replace("/", "\\");
            this.groupPath = Utility.GetFullPath(groupPath, out viewType);
            // RemoveEmptyEntries drops the empty pieces produced by leading or doubled
            // backslashes, e.g. "\Group\\Host" becomes ["Group", "Host"].
            groupList = groupPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            
            if (CommandParams.Length == 2)
            {
                destinationName = CommandParams[1].Replace("/", "\\");
                destinationName = Utility.GetFullPath(destinationName, out viewType2);
                destinationList = destinationName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // destinationFlg records that a destination was named, so Invoke can tell "no
                // destination" from "destination not found".
                destinationFlg = true;
            }

            foreach (string key in OptionParamTable.Keys)
            {
                // Every option here is a bare flag; any option that arrived with a value is
                // rejected with a format error.
                if (OptionParamTable[key].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter",  key);
                    return false;
                }

                switch (key)
                {
                    case "-all":
                        this.allFlg = true;
                        break;
                    // The move-method options are gathered into a list rather than set as
                    // booleans; GetMoveMethodParameter later turns that list into isMigration,
                    // isMove and isFailover.
                    case keyMigrationFlag:
                    case keyMoveFlag:
                    case keyFailoverFlag:
                        moveOptions.Add(key);
                        break;
                    case "-q":
                        this.quickMigrationFlg = true;
                        break;
                    case "-s":
                        this.storageMigrationFlg = true;
                        break;
                    case "-onlysystemdisk":
                        this.onlySystemDiskFlg = true;
                        break;
                    case "-ignorerule":
                        this.ignoreRuleFlg = true;
                        break;
                    case "-reboot":
                        this.dependentRebootFlg = true;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter",key);
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Do
        /// </summary>
        /// <returns>command result</returns>
        protected override String Invoke()
        {
            sourceData = Guid.Empty;
            destinationData = Guid.Empty;
            int management = 0;
            
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            // A management count above 1 is reported as a duplicate machine name; the same
            // variable is reused for the destination lookup.
            sourceData = Utility.GetMachineId(viewType, groupList, out management);
            if (management > 1)
            {
                throw new ArgumentException(
                    Utility.EditErrorMessage(Resource.SameMachineNameExist, groupPath));
            }
            if (destinationFlg)
            {
                destinationData = Utility.GetMachineId(viewType2, destinationList, out management);
                if (management > 1)
                {
                    throw new ArgumentException(
                        Utility.EditErrorMessage(Resource.SameMachineNameExist, destinationName));
                }
            }
            
            // Both lookups run before either empty-ID check, so a duplicate destination name is
            // reported even when the source is missing.
            if (sourceData == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source", " Machine"));
            }
            if (destinationFlg && destinationData == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Destination", " Machine"));
            }

            // Machine information to get the specified ID.
            ZenvoNor.Model.Machine sourceMachine = proxy.QueryMachine(sourceData);
            if (sourceMachine == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source", " Machine"));
            }
            
            // When the VM server
            if ((sourceMachine.Type & MachineType.VMServer) != 0)
            {
                // -onlysystemdisk and -ignorerule are only meaningful for a single virtual machine
                // move, so a VM server source rejects them.
                if (this.onlySystemDiskFlg)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-onlysystemdisk"));
                }
                if (this.ignoreRuleFlg)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,  "Parameter", "-ignorerule"));
                }

                bool isMigration, isMove, isFailover;
                VmOperationUtility.GetMoveMethodParameter(
                    moveOptions,
                    keyMigrationFlag,
                    keyMoveFlag,
                    keyFailoverFlag,
                    out isMigration,
                    out isMove,
                    out isFailover);

                // Without a destination, Guid.Empty is passed as the target; with one, the
                // destination must first resolve to an existing machine. Both calls pass the same
                // arguments, and the storage flag is inverted, so "-s" sends false in that
                // position.
                if (destinationData == Guid.Empty)
                {
                    return proxy.FailoverVMServer(
                        sourceData,
                        destinationData,
                        isMigration,
                        isMove,
                        isFailover,
                        allFlg,
                        quickMigrationFlg,
                        !storageMigrationFlg,
                        dependentRebootFlg);
                }

                // To get the information of Machine target
                ZenvoNor.Model.Machine destinationMachine = proxy.QueryMachine(destinationData);
                if (destinationMachine == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Destination", " Machine"));
                }
                
                return proxy.FailoverVMServer(
                    sourceData,
                    destinationData,
                    isMigration,
                    isMove,
                    isFailover,
                    allFlg,
                    quickMigrationFlg,
                    !storageMigrationFlg,
                    dependentRebootFlg);
            }

            // For the virtual machine
            else if ((sourceMachine.Type & MachineType.VirtualMachine) != 0)
            {
                // A single virtual machine cannot take -all, any move-method option or -reboot,
                // and it always needs a destination.
                if (this.allFlg)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-all"));
                }
                if (moveOptions.Count > 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", moveOptions[0]));
                }
                if (dependentRebootFlg)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-reboot"));
                }
                if (destinationData == Guid.Empty)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Destination", " Machine"));
                }

                ZenvoNor.Model.Machine destionationMachine = proxy.QueryMachine(destinationData);
                if (destionationMachine == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Destination", " Machine"));
                }

                // If the move destination is not a VM server or virtual machine
                if ((destionationMachine.Type & MachineType.VMServer) == 0 &&
                    (destionationMachine.Type & MachineType.VirtualMachine) == 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "DestinationType", ""));
                }

                // From the virtual machine ID, and to get the VM server that host a virtual machine
                MachineDetail vmServer = proxy.GetVMServerMachineByVMMachineId(sourceData);
                if (vmServer == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Source", " VMServer Machine"));
                }
                
                // Apart from onlySystemDiskFlg and ignoreRuleFlg, every flag here is fixed (normal
                // and storage migration on, the rest off), so -q and -s have no effect on this
                // path.
                return proxy.MoveVirtualMachine(
                    vmServer.Machine.Identifier,        //movingSourceVMServerId
                    destinationData,                    //movingDestinationVMServerId
                    new Guid[] { sourceData },          //virtualMachineIds
                    Guid.Empty,                         //nextVMServerId
                    false,                              //moveVirtualMachineFlag
                    false,                              //hotMigrationFlag
                    true,                               //normalMigrationFlag
                    true,                               //storageMigrationFlag
                    false,                              //stopAfterShuttingDownFlag
                    false,                              //isEvacuationMode
                    onlySystemDiskFlg,                  //isMoveOnlySystemDisk
                    ignoreRuleFlg);                     //isIgnoreRule
            }
            else
            {
                // A source that is neither a VM server nor a virtual machine is rejected with a
                // type error.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "SourceType", ""));
            }
        }

    }
}
