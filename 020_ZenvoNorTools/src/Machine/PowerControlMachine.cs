/*
 * Starts up, shuts down, reboots or suspends one or more machines. Targets are chosen either by a
 * group path, optionally narrowed to host names in that group, or by exactly one of the -name,
 * -path, -uuid or -mac options. ParseParams validates the combination and stores the operation,
 * the target description, the -quick flag and the optional -status filter in fields that Invoke
 * then reads. Invoke turns the targets into a list of machine identifiers, writing a console line
 * for each target it cannot resolve and continuing, then drops machines whose execute status
 * differs from -status. Only an empty final list or an unknown operation word stops the command
 * before the matching proxy call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.Text.RegularExpressions;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// The PowerControlMachine command.
    /// </summary>
    [CommandConstants(MinParamNumber = 2,
        PollingInterval = 5000,
        Options = new string[] { "-name", "-path", "-uuid", "-mac", "-quick", "-status" })]
    [Command("pcm", Alias = "power-control machine")]
    [Command("powercontrol", Alias = "power-control machine")] // For compatibility
    [Command("power", Alias = "power-control machine")] // For compatibility
    [Command("power-control machine", Help = "COMMANDPowerControlMachine", Description = "TargetPowerControlMachine")]
    internal class PowerControlMachine : CommandBase
    {
        #region Private field
        /// <summary>
        /// Operation name.
        /// </summary>
        private string operation = null;

        /// <summary>
        /// Group name.
        /// </summary>
        private string groupName = null;

        /// <summary>
        /// Host names.
        /// </summary>
        private string[] hostNames = null;

        /// <summary>
        /// Option name.
        /// </summary>
        private string optionName = null;

        /// <summary>
        /// Option data.
        /// </summary>
        private string[] optionData = null;

        // Set only by a -quick option given without a value; allowed only for startup and reboot,
        // and sent as the Quick entry of the misc info.
        private bool quick = false;

        // None means no -status filter; Wait or Abort keeps only machines whose current execute
        // status equals it.
        private ExecuteStatus executeStatus = ExecuteStatus.None;

        #endregion

        #region Protected method
        /// <summary>
        /// Parses the command parameters.
        /// </summary>
        /// <param name="args">Parameters of the command.</param>
        /// <returns>True if the prameter is valid; false otherwise.</returns>
        protected override bool ParseParams(string[] args)
        {
            // operation
            this.operation = CommandParams[0].ToLower();

            // option
            foreach (string key in OptionParamTable.Keys)
            {
                // Only the four selector options are mutually exclusive; -quick, -status and any
                // other key fall to the default case, where -quick and -status are checked further
                // down and the rest are ignored.
                switch (key)
                {
                    case "-name":
                    case "-path":
                    case "-uuid":
                    case "-mac":
                        if (this.optionName != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.NotSpecifyWith,
                                key,
                                this.optionName);
                            return false;
                        }
                        this.optionName = key;
                        break;

                    default:
                        break;
                }
            }


            // group path and host name
            if (CommandParams.Length > 1)
            {
                // A group path in the positional parameters cannot be combined with a selector
                // option.
                if (this.optionName != null)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.NotSpecifyWith,
                        this.optionName,
                        "GroupName");
                    return false;
                }
                this.groupName = CommandParams[1];

                // group only
                if (CommandParams.Length > 2)
                {
                    // Positional parameters after the group path are host names; for example
                    // startup /grp hostA hostB gives a host name array of length 4 - 2 = 2.
                    this.hostNames = new string[CommandParams.Length - 2];
                    Array.Copy(CommandParams, 2, this.hostNames, 0, this.hostNames.Length);
                }
            }
            else if (this.optionName == null)
            {
                // Without a group path, a selector option is required.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.NotOmissible,
                    "GroupName or Machine Information");
                return false;
            }
            else if (OptionParamTable[this.optionName].Length < 1)
            {
                // A selector given with no values is an option error.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.OptionError,
                    this.optionName);
                return false;
            }
            else
            {
                this.optionData = OptionParamTable[this.optionName];
            }

            // -quick is a switch and must not carry a value.
            if (OptionParamTable.ContainsKey("-quick") &&
                OptionParamTable["-quick"].Length > 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.InvalidValueError,
                    "-quick",
                    OptionParamTable["-quick"][0]);
                return false;
            }

            if (OptionParamTable.ContainsKey("-quick"))
            {
                this.quick = true;
            }

            // Checked against the lowercased operation, so Startup -quick passes while shutdown
            // -quick fails.
            if (this.operation != "startup"
                && this.operation != "reboot" && this.quick == true)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                    Resource.InvalidValueError,
                    "Parameter",
                    "-quick");
                return false;
            }

            if (OptionParamTable.ContainsKey("-status"))
            {
                // -status needs exactly one value, which must be wait or abort in any letter case.
                if (OptionParamTable["-status"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                            Resource.FormatError,
                        "Parameter",
                        "-status");
                    return false;
                }
                switch (OptionParamTable["-status"][0].ToLower())
                {
                    case "wait":
                        this.executeStatus = ExecuteStatus.Wait;
                        break;
                    case "abort":
                        this.executeStatus = ExecuteStatus.Abort;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                                Resource.InvalidValueError,
                        "-status",
                                OptionParamTable["-status"][0]);
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Invokes the execution of the command.
        /// </summary>
        /// <returns>Response of the command.</returns>
        protected override string Invoke()
        {
            List<Guid> machineIdList = new List<Guid>();

            // group
            if (this.groupName != null)
            {
                // Forward slashes in the group path become backslashes before lookup, so a/b is
                // resolved as a\b.
                ServerGroup group = Utility.GetGroupFromPath(groupName.Replace("/", "\\"));

                // Host names are accepted only with a General group; without host names, a group
                // of any type goes through the path lookup below.
                if (group.Type != ServerGroupType.General && this.hostNames != null)
                {
                    throw new SscCliArgumentException(string.Format(
                        CultureInfo.CurrentCulture, Resource.IllegalValueError, this.groupName, "GroupName"));
                }

                if (this.hostNames != null)
                {
                    ServerDefinitionCollection serverDefinitions =
                        Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(group.Identifier);

                    foreach (string hostName in this.hostNames)
                    {
                        // Host names are compared case-insensitively using the invariant culture,
                        // and the first match is used.
                        ServerDefinition serverDefinition = serverDefinitions.Find(
                            s => hostName.Equals(s.HostName, StringComparison.InvariantCultureIgnoreCase));
                        // An unknown host name is logged and written to the console, and the loop
                        // moves on to the next host.
                        if (serverDefinition == null)
                        {
                            string stringNotFount = string.Format(
                                CultureInfo.CurrentCulture,
                                Resource.NotFound2,
                                "HostName",
                                hostName,
                                this.groupName);
                            Logger.DebugLogging(stringNotFount);
                            Logger.ConsoleWriteLine(stringNotFount);
                        }
                        else if (serverDefinition.UsedFlag == false || serverDefinition.MachineId == Guid.Empty)
                        {
                            string machineIdIsNoneErrorMessage = string.Format(
                                CultureInfo.CurrentCulture,
                                Resource.NotRunning,
                                hostName);
                            Logger.DebugLogging(machineIdIsNoneErrorMessage);
                            Logger.ConsoleWriteLine(machineIdIsNoneErrorMessage);
                        }
                        else
                        {
                            machineIdList.Add(serverDefinition.MachineId);
                        }
                    }
                }
                else
                {
                    // Path
                    machineIdList = this.GetMachineIdListByPath(ViewType.GroupView, new string[] { this.groupName });
                }
            }
            else
            {
                // optionName is set here, because ParseParams does not succeed without either a
                // group path or a selector.
                switch (this.optionName)
                {
                    case "-path":
                        machineIdList = this.GetMachineIdListByPath(ViewType.ResourceView, this.optionData);
                        break;
                    case "-name":
                        machineIdList = this.GetMachineIdListByName(this.optionData);
                        break;
                    case "-uuid":
                        machineIdList = this.GetMachineIdListByUuid(this.optionData);
                        break;
                    case "-mac":
                        machineIdList = this.GetMachineIdListByMac(this.optionData);
                        break;
                    default:
                        break;
                }
            }

            // The status filter removes entries from machineIdList in place.
            if (this.executeStatus != ExecuteStatus.None)
            {
                this.GetSpecifiedStatusMachineId(machineIdList);
            }

            // Raised when no target is left, whether because nothing resolved or because the
            // status filter removed everything.
            if (machineIdList.Count == 0)
            {
                throw new FaultException<ArgumentException>
                    (new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotExecute)));
            }

            Dictionary<string, int> miscInfo = new Dictionary<string, int>();

            // Only startup and reboot receive the Quick entry, as 1 or 0; shutdown and suspend
            // take no extra information.
            if (this.operation == "startup" || this.operation == "reboot")
            {
                miscInfo["Quick"] = this.quick ? 1 : 0;
            }

            switch (this.operation)
            {
                case "startup":
                    return Context.Instance.Proxy.StartupMachineWithInfo(machineIdList.ToArray(), miscInfo);
                case "shutdown":
                    return Context.Instance.Proxy.ShutdownMachine(machineIdList.ToArray());
                case "reboot":
                    return Context.Instance.Proxy.RebootMachineWithInfo(machineIdList.ToArray(), miscInfo);
                case "suspend":
                    return Context.Instance.Proxy.SuspendMachine(machineIdList.ToArray());
                default:
                    // The operation word is validated only here, after the lookups and the status
                    // query have already run.
                    throw new SscCliArgumentException(string.Format(Resource.IllegalValueError, this.operation, "Operation"));
            }
        }
        #endregion

        #region Private method
        /// <summary>
        /// Get machineId list by path.
        /// </summary>
        /// <param name="defaultViewType">Default viewType.</param>
        /// <param name="pathArray">Array of path.</param>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByPath(ViewType defaultViewType, string[] pathArray)
        {
            List<string> pathCollection = new List<string>();   // path parameter

            pathCollection.AddRange(pathArray);

            List<string> pathListNotFound;
            // Paths that resolve to no machine come back separately and are only reported on the
            // console; the identifiers found for the other paths are still returned.
            List<Guid> machineIdList = Utility.GetMachineListFromPath(defaultViewType, pathCollection, out pathListNotFound);

            if (pathListNotFound.Count > 0)
            {
                foreach (string path in pathListNotFound)
                {
                    // specified path could be obtained machineId does not exist.
                    Logger.ConsoleWriteLine(string.Format(Resource.IllegalValueError, "Path", path));
                }
            }

            return machineIdList;
        }

        /// <summary>
        /// Get machineId list by name.
        /// </summary>
        /// <param name="nameArray">Array of name.</param>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByName(string[] nameArray)
        {
            List<string> nameCollection = new List<string>();

            nameCollection.AddRange(nameArray);

            List<string> nameListNotFound;
            // Names without a match are reported one by one, and the remaining names still
            // contribute identifiers.
            List<Guid> machineIdList = Utility.GetMachineListFromName(nameCollection, out nameListNotFound);

            if (nameListNotFound.Count > 0)
            {
                foreach (string name in nameListNotFound)
                {
                    // no machineId exists for the specified name.
                    Logger.ConsoleWriteLine(string.Format(Resource.NotFound, "MachineName", name));
                }
            }

            return machineIdList;
        }

        /// <summary>
        /// Get machineId list by uuid.
        /// </summary>
        /// <param name="uuidArray">Array of uuid.</param>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByUuid(string[] uuidArray)
        {
            List<string> uuidCollection = new List<string>(uuidArray);
            List<string> uuidListError;
            List<string> uuidListNotFound;
            // Malformed UUIDs and UUIDs with no machine come back in two separate lists; each kind
            // is reported with its own message, and neither stops the command.
            List<Guid> machineIdList = Utility.GetMachineListFromUuid(uuidCollection,
                out uuidListError, out uuidListNotFound);

            // these are wrong parameter of uuid were specified.
            if (uuidListError.Count > 0)
            {
                foreach (string uuid in uuidListError)
                {
                    Logger.ConsoleWriteLine(string.Format(Resource.FormatError, "UUID", uuid));
                }
            }

            if (uuidListNotFound.Count > 0)
            {
                foreach (string uuid in uuidListNotFound)
                {
                    Logger.ConsoleWriteLine(string.Format(Resource.NotFound, "UUID", uuid));
                }
            }

            return machineIdList;
        }
        /// <summary>
        /// Get machineId list by mac.
        /// </summary>
        /// <param name="macArray">Array of mac.</param>
        /// <returns>The list of machine id.</returns>
        private List<Guid> GetMachineIdListByMac(string[] macArray)
        {
            List<string> macCollection = new List<string>(macArray);
            List<string> macListError;
            List<string> macListNotFound;
            // MAC values are handled like UUIDs: format errors and misses are printed, and the
            // identifiers found are kept.
            List<Guid> machineIdList = Utility.GetMachineListFromMac(macCollection, out macListError, out macListNotFound);

            // these are wrong parameter of mac were specified.
            if (macListError.Count > 0)
            {
                foreach (string mac in macListError)
                {
                    Logger.ConsoleWriteLine(string.Format(Resource.FormatError, "MAC", mac));
                }
            }

            if (macListNotFound.Count > 0)
            {
                foreach (string mac in macListNotFound)
                {
                    Logger.ConsoleWriteLine(string.Format(Resource.NotFound, "MAC", mac));
                }
            }

            return machineIdList;
        }

        // Narrows machineIdList in place to machines whose execute status equals the -status
        // value; for example, with A in Wait and B in Abort, -status wait leaves only A.
        private void GetSpecifiedStatusMachineId(List<Guid> machineIdList)
        {
            // An empty list needs no status query.
            if (machineIdList.Count == 0)
            {
                return;
            }

            MachineDetail[] machineDetailList = Context.Instance.Proxy.EnumerateMachineDetailByMachineIds(machineIdList.ToArray());

            // The loop walks the returned detail array rather than machineIdList, so removing from
            // the list during the loop does not disturb the enumeration.
            foreach (MachineDetail machineDetail in machineDetailList)
            {
                if (this.executeStatus != machineDetail.Machine.ExecuteStatus)
                {
                    machineIdList.Remove(machineDetail.Machine.Identifier);
                }
            }
        }
        #endregion
    }
}
