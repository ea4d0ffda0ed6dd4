/*
 * Defines four console commands that share the CommandBase pattern: ParseParams checks the
 * operands and options and stores what it finds in instance fields, and Invoke reads those fields
 * and calls Context.Instance.Proxy. MachineRestore resolves host names inside one server group and
 * restores them, with or without a named backup image. SearchMachine prints keyword search results
 * as CSV or in vertical form. SetMachineStatus resolves targets given by name, path, UUID or MAC
 * address and sends one status change for all of them. ShowDisabledFeature prints the disabled
 * features, optionally limited to one machine. Invoke depends on fields that only ParseParams
 * fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// restore machine
    /// restore machine local
    /// </summary>
    
    [CommandParameter(Location = 0, Length = 1, ParamType = "Path", SubInformation = new string[] { "operation" })]
    [CommandConstants(MinParamNumber = 3,
        Options = new string[] { "-host", "-concurrent", "-interval", "-imagename", "-force" })]
    [Command("machine restore", Help = "COMMANDMachineRestore", Description = "TargetMachineRestore")]
    internal class MachineRestore : CommandBase
    {
        // Number of restores run at once, sent as the "Multiplicity" parameter; it stays 1 when
        // -concurrent is omitted and otherwise must be in 1..100.
        private int multiplicity = 1;
        // Sent as "RunningInterval"; it stays 0 when -interval is omitted and otherwise must be in
        // 0..99999.
        private int runningInterval;
        // Set only when -imagename is given, to true unless -force is also present; without
        // -imagename it stays false and Invoke asks no confirmation.
        private bool confirm;

        /// <summary>
        /// Parses the params.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly one Path operand is required; Invoke reads its converted form from
            // CommandParams[0] and CommandConversionParams[0].
            if (CommandParams.Length <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore,
                    "Path");
                return false;
            }

            // -host is mandatory and needs at least one value; several host names are accepted and
            // each is resolved in Invoke.
            if (OptionParamTable.ContainsKey("-host") == false)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-host");
                return false;
            }

            if (OptionParamTable["-host"].Length <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-host",
                    "HostName");
                return false;
            }

            if (OptionParamTable.ContainsKey("-concurrent"))
            {
                if (OptionParamTable["-concurrent"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2,
                        "-concurrent", "Value");
                    return false;
                }
                if (OptionParamTable["-concurrent"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore,
                        "-concurrent");
                    return false;
                }
                // If TryParse fails it sets multiplicity to 0, but the command is rejected here
                // anyway, so that value is never used.
                if (int.TryParse(OptionParamTable["-concurrent"][0], out multiplicity) == false)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, "-concurrent", OptionParamTable["-concurrent"][0]);
                    return false;
                }
                // Range check after parsing: "0" or "101" parse but are rejected, while "1" and
                // "100" pass.
                if (multiplicity < 1 || multiplicity > 100)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, "-concurrent", OptionParamTable["-concurrent"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-interval"))
            {
                if (OptionParamTable["-interval"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2,
                        "-interval", "Value");
                    return false;
                }
                if (OptionParamTable["-interval"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore,
                        "-interval");
                    return false;
                }
                if (int.TryParse(OptionParamTable["-interval"][0], out runningInterval) == false)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, "-interval", OptionParamTable["-interval"][0]);
                    return false;
                }
                // Zero is accepted, so "-interval 0" is valid; a negative value or anything above
                // 99999 is rejected.
                if (runningInterval < 0 || runningInterval > 99999)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
                        Resource.InvalidValueError, "-interval", OptionParamTable["-interval"][0]);
                    return false;
                }
            }

            if (OptionParamTable.ContainsKey("-imagename"))
            {
                if (OptionParamTable["-imagename"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2,
                        "-imagename", "Value");
                    return false;
                }
                // The image name takes exactly one value, because Invoke sends a single
                // BackupImageName.
                if (OptionParamTable["-imagename"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyOptions,
                        "-imagename");
                    return false;
                }
                // -force only has an effect together with -imagename, where it skips the
                // confirmation prompt.
                if (OptionParamTable.ContainsKey("-force"))
                {
                    confirm = false;
                }
                else
                {
                    confirm = true;
                }
            }


            return true;
        }

        protected override string Invoke()
        {
            // A null node or an empty Guid means the Path operand did not resolve to a tree node,
            // so the error reports the text the user typed.
            var treeNodeItem = (TreeNodeItem)CommandConversionParams[0];
            if (treeNodeItem == null || treeNodeItem.Guid == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path",
                    CommandParams[0]));
            }
            // Only general server groups are accepted; any other group type makes the path invalid
            // for restore.
            if (treeNodeItem.GroupType != ServerGroupType.General)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                    "Path", CommandParams[0]));
            }

            var targetMachineList = new Dictionary<string, Guid>();
            // The group's host details are fetched once and then scanned for every requested host
            // name.
            var machines = Context.Instance.Proxy.EnumerateHostDetailByGroupId(treeNodeItem.Guid);
            var notFoundList = new List<string>();
            // Host names are matched case-insensitively through ToLower, and only entries with
            // UsedFlag set and a non-empty MachineId count; the first match wins.
            foreach (var key in OptionParamTable["-host"])
            {
                foreach (var machine in machines)
                {
                    if (machine.Key.HostName.ToLower() == key.ToLower() && machine.Key.UsedFlag &&
                        machine.Key.MachineId != Guid.Empty)
                    {
                        // The key is the lower-cased name, so giving the same host twice, for
                        // example "web01" and "WEB01", makes the second Add find an existing key
                        // and throw ArgumentException.
                        targetMachineList.Add(key.ToLower(), machine.Key.MachineId);
                        break;
                    }
                }
                // The key is absent only when the inner loop found no usable match for this name.
                if (targetMachineList.ContainsKey(key.ToLower()) == false)
                {
                    notFoundList.Add(key);
                }
            }
            // Every unresolved host is collected first, so a single error lists all of them,
            // joined by ", ".
            if (notFoundList.Count > 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound4,
                    string.Join(", ", notFoundList.ToArray())));
            }

            // Create a target machineGuid list.
            List<Guid> machineGuidList = new List<Guid>();

            // GUIDs are taken in the dictionary's enumeration order; the names are not needed
            // after this point.
            foreach (KeyValuePair<string, Guid> machine in targetMachineList)
            {
                machineGuidList.Add(machine.Value);
            }

            // Create a "parameters" dictionary.
            Dictionary<string, int> parameters = new Dictionary<string, int>();
            // Both keys are sent on every restore, so their defaults of 1 and 0 apply when the
            // options are absent.
            parameters["Multiplicity"] = multiplicity;
            parameters["RunningInterval"] = runningInterval;

            // Only one target machine is allowed when an image name is specified.
            if ((OptionParamTable.ContainsKey("-imagename") == true) && (machineGuidList.Count > 1))
            {
                // This check waits until the hosts are resolved, so an image name combined with
                // two or more valid hosts fails here and not in ParseParams.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    Resource.TooManyMachinesOnBackupRestore, "-imagename"));
            }

            // Confirms whether the backup image restoring should be executed.
            if (confirm)
            {
                // Only "y", compared case-insensitively with the current culture, continues; any
                // other answer, or null from ReadLine at end of input, cancels.
                Console.WriteLine(Resource.Confirmation);
                string confirmInput = Console.ReadLine();

                if (string.Equals(confirmInput, "y", StringComparison.CurrentCultureIgnoreCase) == false)
                {
                    Console.WriteLine(Resource.Break);
                    // Returning null ends the command before any proxy restore call is made.
                    return null;
                }
                else
                {
                    Console.WriteLine(Resource.Continue);
                }
            }

            // Create a "specialParameters" dictionary.
            Dictionary<string, string> specialParameters = new Dictionary<string, string>();
            if (OptionParamTable.ContainsKey("-imagename"))
            {
                // ParseParams allows exactly one value, so this loop writes BackupImageName once.
                foreach (string backupImageName in OptionParamTable["-imagename"])
                {
                    specialParameters["BackupImageName"] = backupImageName;
                }
            }

            // The dictionary is empty exactly when -imagename was not given, and that choice
            // decides which proxy restore method is called.
            if (specialParameters.Count == 0)
            {
                // Restore machines using disk images.
                return Context.Instance.Proxy.RestoreMachine(machineGuidList.ToArray(), parameters);
            }

            // Restore machines using the specified backup image.
            return Context.Instance.Proxy.RestoreMachineWithImage(machineGuidList.ToArray(), parameters,
                specialParameters);
        }
    }

    /// <summary>
    /// search machine information.
    /// </summary>
    /// <returns>Response message.</returns>
    [CommandAttribute("search machine", Alias="machine search")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] { "-all", "-vertical" })]
    [Command("machine search", Help = "COMMANDSearchMachine", Description = "TargetSearchMachine")]
    [CommandAttribute("searchmachine", Alias = "machine search")]
    class SearchMachine : CommandBase
    {
        /// <summary>
        /// format of the displayed items.
        /// </summary>
        private string[] format;

        /// <summary>
        /// string of "keyword".
        /// </summary>
        private string strKeyword = string.Empty;

        /// <summary>
        /// running machine search flag
        /// on: running machine,    off: all machine
        /// </summary>
        private bool bIsRunningMachine = true;

        /// <summary>
        /// string of showMode ("csv" - CSV display / "" - vertical display)
        /// </summary>
        private string strShowMode = ShowUtility.showMode_CSV;

        /// <summary>
        /// Parse the command parameters. check the parameters.
        /// </summary>
        /// <param name="args">list of run command parameters</param>
        /// <returns>true : OK, false : NG</returns>
        protected override bool ParseParams(string[] args)
        {
            // StartMessage and CompleteMessage bracket the parse; the error returns below leave
            // before CompleteMessage is logged.
            Logger.StartMessage();

            // If you specify an unsupported number of "operands", exit after outputting an error message.
            if (CommandParams.Length != 1)
            {
                // The single operand is the search keyword; zero or two or more operands are
                // rejected.
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError, new string[0]);
                return false;
            }
            strKeyword = CommandParams[0];

            // -all option check
            if (OptionParamTable.ContainsKey("-all") == true)
            {
                // -all and -vertical are plain flags, so any value given after them is a parameter
                // count error.
                if (OptionParamTable["-all"].Length != 0)
                {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError, new string[0]);
                    return false;
                }
                // Passing false to proxy.Search includes machines that are not running as well.
                bIsRunningMachine = false;
            }

            // -vertical option check
            if (OptionParamTable.ContainsKey("-vertical") == true)
            {
                if (OptionParamTable["-vertical"].Length != 0)
                {
                    ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError, new string[0]);
                    return false;
                }
                // An empty show mode selects the vertical layout in ShowUtility.ShowData instead
                // of CSV.
                strShowMode = "";
            }

            Logger.CompleteMessage();

            return true;
        }

        /// <summary>
        /// Search the machine lilst. display machine information.
        /// </summary>
        /// <returns>response message</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // proxy
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            //--------------------------------
            // machine information : all get.
            //--------------------------------
            MachineDetailCollection machineDetailCollection = proxy.Search(strKeyword, bIsRunningMachine);

            // A null or empty result is reported as a not-found error that names the keyword, so
            // nothing is printed.
            if ((machineDetailCollection == null) || (machineDetailCollection.Count == 0))
            {
                throw new ArgumentException(Utility.EditErrorMessage(Resource.NotFound, new string[] { "Keyword", strKeyword }));
            }
            // for generics
            List<MachineDetail> machineDetailList = machineDetailCollection;

            // display machine information.
            ShowMachineDetail(machineDetailList);

            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// The specified MachineDetail information is displayed in a specified form..
        /// </summary>
        /// <param name="machineDetailList">list of MachineDetail information</param>
        private void ShowMachineDetail(List<MachineDetail> machineDetailList)
        {
            // Convert format to list
            List<string> showConfig = ShowUtility.GetFormatHeader(format, ElementType.Machine, null);

            // The header part of the element name
            string label = "Machine";

            // The column header is printed once and only in CSV mode; the vertical layout labels
            // each record by itself.
            if (strShowMode == ShowUtility.showMode_CSV)
            {
                ShowUtility.ShowFormatHeader(showConfig);
            }

            // The counter is pre-incremented when used, so records are numbered from 1.
            int serialno = 0;

            // Acquiring the number of alignments settings of the machine name.
            // If the count value of MachineDetailList is less than 10, then 0 pad is unnecessary
            string showLengthFormat = ShowUtility.GetShowLengthFormat(machineDetailList.Count);
            // The label for each record is "Machine-" followed by its serial number, formatted
            // through showLengthFormat, which depends on the list size.
            string machineStrCnt = string.Empty;
            Dictionary<string, string> modelinfo = null;
            foreach (MachineDetail info in machineDetailList)
            {

                // For example, the third record gets "Machine-" plus 3 formatted with
                // showLengthFormat.
                machineStrCnt = label + "-" + string.Format(showLengthFormat, (++serialno));

                // Although this class can hold a variety of definitions, here, the machine definition ID should be stored.
                modelinfo = ShowUtility.GetModelInfo(info, null, false);

                // The model info returned for this record gets its OperatingGroup entry set to the
                // group path resolved from ServerGroupId.
                modelinfo["OperatingGroup"] = Utility.GetGroupPath(info.ServerGroupId);

                #region 機器情報を表示する
                // Each record is printed with the chosen mode and columns as soon as it is built.
                ShowUtility.ShowData(strShowMode, modelinfo, showConfig, machineStrCnt);

                #endregion

            }
            // A blank line follows the whole listing.
            Console.WriteLine();
        }
    }

    /// <summary>
    /// Sets the machine status.
    /// </summary>
    [CommandConstants(MinParamNumber = 3, Options = new string[] { "-name", "-path", "-uuid", "-mac" })]
    [CommandAttribute("sms", Alias = "set-machine-status")]
    [CommandAttribute("set-machine-status", Help = "COMMANDSetMachineStatus", Description = "TargetSetMachineStatus")]
    class SetMachineStatus : CommandBase
    {
        /// <summary>
        /// The mode list.
        /// </summary>
        private List<string> modeList = new List<string>();

        /// <summary>
        /// The target list.
        /// </summary>
        private List<string> targetList = new List<string>();

        /// <summary>
        /// The is name.
        /// </summary>
        private bool isName;

        /// <summary>
        /// The is path.
        /// </summary>
        private bool isPath;

        /// <summary>
        /// The is uuid.
        /// </summary>
        private bool isUuid;

        /// <summary>
        /// The is MAC address.
        /// </summary>
        private bool isMac;

        /// <summary>
        /// Parses the params.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            // StartMessage is logged here, but every error return below leaves without
            // CompleteMessage.
            Logger.StartMessage();

            // Holds lower-cased -name and -path values so that names and paths differing only in
            // case are kept once; -uuid and -mac check targetList with an exact, case-sensitive
            // Contains.
            List<string> duplicateCheckList = new List<string>();

            // set mode
            if (CommandParams.Length <= 0 || string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(Resource.NotOmissible, "mode");
                return false;
            }

            // Every operand becomes part of the mode; Invoke joins them with single spaces, so
            // operands "a" and "b" are sent as "a b".
            foreach (string mode in CommandParams)
            {
                modeList.Add(mode);
            }

            // option
            if (OptionParamTable.ContainsKey("-name"))
            {
                if (OptionParamTable["-name"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(Resource.OptionError, "-name");
                    return false;
                }

                // The flag is set before the values are checked, but an empty value still fails
                // the whole parse.
                isName = true;

                foreach (string value in OptionParamTable["-name"])
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        ParameterCheckErrorString = string.Format(Resource.OptionError, "-name");
                        return false;
                    }

                    // For example "-name Web1 -name WEB1" keeps only "Web1", the first spelling
                    // seen.
                    if (!duplicateCheckList.Contains(value.ToLower()))
                    {
                        duplicateCheckList.Add(value.ToLower());
                        targetList.Add(value);
                    }
                }
            }

            if (OptionParamTable.ContainsKey("-path"))
            {
                if (OptionParamTable["-path"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(Resource.OptionError, "-path");
                    return false;
                }

                // Target kinds exclude each other; each later option (-path, -uuid, -mac) is
                // checked against the flags set before it, so only one kind gets through.
                if (isName)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-path", "-name");
                    return false;
                }

                isPath = true;

                foreach (string value in OptionParamTable["-path"])
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        ParameterCheckErrorString = string.Format(Resource.OptionError, "-path");
                        return false;
                    }

                    if (!duplicateCheckList.Contains(value.ToLower()))
                    {
                        duplicateCheckList.Add(value.ToLower());
                        targetList.Add(value);
                    }
                }
            }

            if (OptionParamTable.ContainsKey("-uuid"))
            {
                if (OptionParamTable["-uuid"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(Resource.OptionError, "-uuid");
                    return false;
                }

                if (isName)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-uuid", "-name");
                    return false;
                }

                if (isPath)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-uuid", "-path");
                    return false;
                }

                isUuid = true;

                foreach (string value in OptionParamTable["-uuid"])
                {
                    // Each UUID is format-checked through Utility.IsUUID, and the first bad value
                    // stops the parse and is named in the error.
                    if (!Utility.IsUUID(value))
                    {
                        ParameterCheckErrorString = string.Format(Resource.FormatError, "-uuid", value);
                        return false;
                    }

                    // Exact-string dedupe, so two spellings of the same UUID that differ only in
                    // case both stay in the list.
                    if (!targetList.Contains(value))
                    {
                        targetList.Add(value);
                    }
                }
            }

            if (OptionParamTable.ContainsKey("-mac"))
            {
                if (OptionParamTable["-mac"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(Resource.OptionError, "-mac");
                    return false;
                }

                if (isName)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-mac", "-name");
                    return false;
                }

                if (isPath)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-mac", "-path");
                    return false;
                }

                if (isUuid)
                {
                    ParameterCheckErrorString = string.Format(Resource.NotSpecifyWith, "-mac", "-uuid");
                    return false;
                }

                isMac = true;

                foreach (string value in OptionParamTable["-mac"])
                {
                    // Check the MAC address format
                    Regex r = new Regex("^([0-9A-Fa-f][0-9A-Fa-f]([-:])){5}[0-9A-Fa-f][0-9A-Fa-f]$");
                    if (!r.Match(value).Success)
                    {
                        ParameterCheckErrorString = string.Format(Resource.FormatError, "-mac", value);
                        return false;
                    }

                    // Same exact-match dedupe as for UUIDs; "aa-..." and "AA-..." both remain and
                    // resolve separately.
                    if (!targetList.Contains(value))
                    {
                        targetList.Add(value);
                    }
                }
            }

            // At least one target option must be present; the modes alone are not enough.
            if ((!isName) && (!isPath) && (!isUuid) && (!isMac))
            {
                ParameterCheckErrorString = string.Format(Resource.NotOmissible, "target");
                return false;
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// Invokes this instance.
        /// </summary>
        /// <returns></returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            Dictionary<string, ZenvoNor.Model.Machine> machineList = new Dictionary<string, ZenvoNor.Model.Machine>();

            // After a successful parse exactly one flag is set, and this chain calls the resolver
            // for that kind of target.
            if (isName)
            {
                machineList = GetMachineListFromName(targetList);
            }
            else if (isPath)
            {
                machineList = GetMachineListFromPath(targetList);
            }
            else if (isUuid)
            {
                machineList = GetMachineListFromUuid(targetList);
            }
            else if (isMac)
            {
                machineList = GetMachineListFromMac(targetList);
            }

            // Reached when resolution gives no machines at all, for example a -path that points to
            // an empty group, and the error then lists every target given.
            if (machineList.Count <= 0)
            {
                throw new ArgumentException(string.Format(Resource.NotFound3, string.Join(", ", targetList.ToArray())));
            }

            List<string> operationList = new List<string>();
            List<Guid> guidList = new List<Guid>();

            // Machines with an operation in progress are collected by key; if any exist the
            // command fails and no machine's status is changed.
            foreach (KeyValuePair<string, ZenvoNor.Model.Machine> value in machineList)
            {
                if (value.Value.ExecuteStatus == ExecuteStatus.InProcess)
                {
                    operationList.Add(value.Key);
                }
                else
                {
                    guidList.Add(value.Value.Identifier);
                }
            }

            if (operationList.Count > 0)
            {
                throw new ArgumentException(string.Format(Resource.NotOperation, string.Join(", ", operationList.ToArray())));
            }


            // One proxy call sends all machine identifiers together with the space-joined mode.
            proxy.ChangeMachineStatus(guidList.ToArray(), string.Join(" ", modeList.ToArray()));

            Logger.CompleteMessage();

            return null;
        }

        /// <summary>
        /// Gets the name of the machine list from.
        /// </summary>
        /// <param name="nameList">The name list.</param>
        /// <returns></returns>
        private Dictionary<string, ZenvoNor.Model.Machine> GetMachineListFromName(List<string> nameList)
        {
            Logger.StartMessage();

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            Dictionary<string, ZenvoNor.Model.Machine> machineList = new Dictionary<string, ZenvoNor.Model.Machine>();
            List<string> failedList = new List<string>();

            // The full machine detail list is fetched once and searched for each name.
            MachineDetailCollection machineDetailList = proxy.EnumerateMachineDetail();

            foreach (string name in nameList)
            {
                MachineDetail machineDetail = null;

                // The catch rethrows unchanged, so any exception from the lookup or the Add goes
                // straight to Invoke and stops the resolution.
                try
                {
                    machineDetail = Utility.FindMachineDetail(machineDetailList, name);
                    // Names were deduplicated case-insensitively in ParseParams, so each Add here
                    // uses a distinct key.
                    machineList.Add(name, machineDetail.Machine);
                    Logger.DebugLogging(string.Format("{0} is {1}", name, machineDetail.Machine.Identifier));
                }
                catch
                {
                    throw;
                }
            }

            Logger.CompleteMessage();

            return machineList;
        }

        /// <summary>
        /// Gets the machine list from path.
        /// </summary>
        /// <param name="pathList">The path list.</param>
        /// <returns></returns>
        private Dictionary<string, ZenvoNor.Model.Machine> GetMachineListFromPath(List<string> pathList)
        {
            Logger.StartMessage();

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            Dictionary<string, ZenvoNor.Model.Machine> machineList = new Dictionary<string, ZenvoNor.Model.Machine>();

            List<string> failedList = new List<string>();

            foreach (string path in pathList)
            {
                int duplicatedCount = 0;

                // Find a resource unit.
                TreeNodeItem treeNodeItem = Utility.GetTargetTreeNodeItem(ViewType.ResourceView, path, out duplicatedCount);

                // A path key exists only after an earlier path resolved to a single machine, which
                // is stored under the plain path.
                if (machineList.ContainsKey(path))
                {
                    continue;
                }

                if (treeNodeItem == null)
                {
                    failedList.Add(path);
                    continue;
                }

                // An ambiguous path throws at once, while paths that were not found are collected
                // and reported together at the end.
                if (duplicatedCount > 1)
                {
                    throw new ArgumentException(string.Format(Resource.DuplicateHit2, "-path", path));
                }

                MachineCollection mc = null;

                // The node kind is checked in this order: physical group, server group, single
                // machine; a node with none of these types counts as not found.
                if (treeNodeItem.PhysicalGroupType != PhysicalGroupType.General)
                {
                    // Rack the machine arrangement, Get an enumeration of the machine (the whole).
                    mc = proxy.EnumerateMachineByPhysicalGroupId(treeNodeItem.Guid);
                }
                else if (treeNodeItem.GroupType != ServerGroupType.General)
                {
                    // Virtual Machine arrangement Cluster, Get an enumeration of running machine (the whole).
                    mc = proxy.EnumerateRunningMachineByServerGroupId(treeNodeItem.Guid);
                }
                else if (treeNodeItem.MachineType != MachineType.General)
                {
                    // In the case of machine
                    ZenvoNor.Model.Machine m = proxy.QueryMachine(treeNodeItem.Guid);
                    // A single machine is stored under the path itself, and the group handling
                    // below is skipped.
                    machineList.Add(path, m);
                    Logger.DebugLogging(string.Format("{0} is {1}", path, m.Identifier));
                    continue;
                }
                else
                {
                    failedList.Add(path);
                    continue;
                }

                // Group members are stored under "path/name"; on a key clash the member's index
                // within this group is appended.
                if (mc != null)
                {
                    int machineNo = 0;
                    foreach (ZenvoNor.Model.Machine machine in mc)
                    {
                        // Example: group "/R1" holding two machines named "A" gives "/R1/A" for
                        // index 0, and "/R1/A(1)" for the second, whose index is 1.
                        string name = path + "/" + machine.Name;

                        if (machineList.ContainsKey(name))
                        {
                            name = name + "(" + machineNo.ToString() + ")";
                        }

                        machineList.Add(name, machine);
                        machineNo++;
                    }
                }
            }

            // Every unresolved path is reported together, and nothing is returned when any path
            // failed.
            if (failedList.Count > 0)
            {
                throw new ArgumentException(string.Format(Resource.NotFound, "-path", string.Join(", ", failedList.ToArray())));
            }

            Logger.CompleteMessage();

            return machineList;
        }

        /// <summary>
        /// Gets the machine list from UUID.
        /// </summary>
        /// <param name="uuidList">The UUID list.</param>
        /// <returns></returns>
        private Dictionary<string, ZenvoNor.Model.Machine> GetMachineListFromUuid(List<string> uuidList)
        {
            Logger.StartMessage();

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            Dictionary<string, ZenvoNor.Model.Machine> machineList = new Dictionary<string, ZenvoNor.Model.Machine>();
            List<string> failedList = new List<string>();

            foreach (string uuid in uuidList)
            {
                bool foundFlag = false;

                // Each UUID is searched separately, with the same false flag SearchMachine uses
                // for -all, so non-running machines are searched too.
                MachineDetailCollection searchMachines = Context.Instance.Proxy.Search(uuid.ToString(), false);

                foreach (MachineDetail machine in searchMachines)
                {
                    // The first search hit whose Machine.Uuid is not empty is accepted for this
                    // UUID, and the scan stops there.
                    if (machine.Machine.Uuid != Guid.Empty)
                    {
                        foundFlag = true;

                        // UUIDs were deduplicated by exact string in ParseParams, so each key
                        // added here is new.
                        machineList.Add(uuid, machine.Machine);
                        Logger.DebugLogging(string.Format("{0} is {1}", uuid, machine.Machine.Identifier));
                        break;
                    }
                }

                if (!foundFlag)
                {
                    failedList.Add(uuid);
                }

            }

            // Every UUID without a usable hit is reported together in one not-found error.
            if (failedList.Count > 0)
            {
                throw new ArgumentException(string.Format(Resource.NotFound, "-uuid", string.Join(", ", failedList.ToArray())));
            }

            Logger.CompleteMessage();

            return machineList;
        }

        /// <summary>
        /// Gets the machine list from mac.
        /// </summary>
        /// <param name="macList">The mac list.</param>
        /// <returns></returns>
        private Dictionary<string, ZenvoNor.Model.Machine> GetMachineListFromMac(List<string> macList)
        {
            Logger.StartMessage();

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            Dictionary<string, ZenvoNor.Model.Machine> machineList = new Dictionary<string, ZenvoNor.Model.Machine>();
            List<string> failedList = new List<string>();

            // The detail list is fetched once and scanned linearly for each MAC address.
            MachineDetailCollection machineDetailCollection = proxy.EnumerateMachineDetail();

            foreach (string mac in macList)
            {
                bool foundFlag = false;

                foreach (MachineDetail machineDetail in machineDetailCollection)
                {
                    // Entries without an address are skipped, which avoids calling ToLower on
                    // null.
                    if (!string.IsNullOrEmpty(machineDetail.Address))
                    {
                        // Whole strings are compared ignoring case, so the separators must match
                        // too: "00-1a-..." does not match a stored "00:1A:...".
                        if (mac.ToLower() == machineDetail.Address.ToLower())
                        {
                            foundFlag = true;

                            // Each MAC string is a distinct key, but two spellings differing only
                            // in case can both map to the same machine.
                            machineList.Add(mac, machineDetail.Machine);
                            Logger.DebugLogging(string.Format("{0} is {1}", mac, machineDetail.Machine.Identifier));
                            break;
                        }
                    }
                }

                // A MAC with no matching address is collected, and all such MACs are reported
                // together after the loop.
                if (!foundFlag)
                {
                    failedList.Add(mac);
                }
            }

            if (failedList.Count > 0)
            {
                throw new ArgumentException(string.Format(Resource.NotFound, "-mac", string.Join(", ", failedList.ToArray())));
            }

            Logger.CompleteMessage();

            return machineList;
        }
    }

    /// <summary>
    /// Prints the features disabled on the server, or on one machine when -machine is given, taking
    /// the machine's Guid from ParseParams.
    /// </summary>
    [CommandConstants(MaxParamNumber = 2, Options = new string[] { "-machine" })]
    [CommandAttribute("control-features show")]
    internal class ShowDisabledFeature : CommandBase
    {
        private const string MACHINE_NAME = "-machine";
        private const string PARAM = "Parameter";
        // The culture is captured when the command object is created and is used to format the
        // error messages.
        private CultureInfo culture = CultureInfo.CurrentCulture;

        // Stays Guid.Empty when -machine is omitted, and is passed to GetDisabledFeature
        // unchanged.
        private Guid parentId = Guid.Empty;

        protected override bool ParseParams(string[] args)
        {
            // Any operand is rejected; the command reads only the -machine option.
            if (0 < CommandParams.Length)
            {
                ParameterCheckErrorString = string.Format(culture,
                    global::ZenvoNor.Tools.Util.Resource.ParameterNumberError);
                return false;
            }

            if (OptionParamTable.ContainsKey(MACHINE_NAME))
            {
                if (null == OptionParamTable[MACHINE_NAME] || OptionParamTable[MACHINE_NAME].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture,
                        global::ZenvoNor.Tools.Util.Resource.OptionError, MACHINE_NAME);
                    return false;
                }
                // Only the first -machine value is used; the name is resolved to a Guid in the
                // resource view.
                parentId = Utility.SearchMachine(OptionParamTable[MACHINE_NAME][0], ViewType.ResourceView, false);
            }
            return true;
        }

        protected override string Invoke()
        {
            // The result is copied into a list so that its Count can decide on the closing
            // separator after the loop.
            var list = new List<NotSupportedFeature>(Context.Instance.Proxy.GetDisabledFeature(parentId));
            foreach (var obj in list)
            {
                Console.WriteLine("=============================================");
                // Each field is the NotSupportValue masked with one mask and printed through
                // ToString on the masked value.
                Console.WriteLine("FunctionName  : {0}",
                    (obj.NotSupportValue & SSCSupportFeatures.FunctionMask).ToString());
                Console.WriteLine("ComponentName : {0}",
                    (obj.NotSupportValue & SSCSupportFeatures.ComponentMask).ToString());
                // A zero machine-type part prints "-" in place of the masked value.
                if ((obj.NotSupportValue & SSCSupportFeatures.MachineTypeMask) == 0)
                {
                    Console.WriteLine("MachineType   : -");
                }
                else
                {
                    Console.WriteLine("MachineType   : {0}",
                        (obj.NotSupportValue & SSCSupportFeatures.MachineTypeMask).ToString());
                }
                Console.WriteLine("MachineName   : {0}", obj.MachineName);
            }
            // The closing separator line is printed only when at least one entry exists; an empty
            // result prints nothing.
            if (0 < list.Count)
            {
                Console.WriteLine("=============================================");
            }

            // Returns null, as the other commands do, since all output has already been written to
            // the console.
            return null;
        }
    }
}
