/*
 * Defines two console commands that work on machines through Context.Instance.Proxy.
 * ShowMachineAccount lists machine accounts, either all of them or those of one machine picked by
 * -uuid or -machine. It prints them as labelled blocks, or as CSV rows when -setting is given, and
 * skips accounts whose parent has a server definition. UnregisterMachine resolves a group path and
 * machine names to UUIDs in the resource view and sets those machines back to Discovered; with -d
 * it also unregisters them. In each command, ParseParams fills the fields that Invoke later reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// arg define
    /// </summary>
    [CommandAttribute("machine-account show", Help = "COMMANDShowMachineAccount", Description = "TargetShowMachineAccount")]
    [CommandAttribute("show machineaccount", Alias = "machine-account show")]
    [CommandConstantsAttribute(MaxParamNumber = 3, Options = new string[] { "-uuid", "-machine", "-setting" })]
    class ShowMachineAccount : CommandBase
    {
        // The UUID text or machine name given on the command line; an empty value makes Invoke
        // list every account. isUuid tells SearchMachine which of the two kinds searchKey holds.
        private string searchKey;
        private bool isUuid;

        /// <summary>
        /// analyze arg
        /// </summary>
        /// <param name="args">inputed arg</param>
        /// <returns>true=success,false=fail</returns>
        protected override bool ParseParams(string[] args)
        {
            // Both fields are reset at the start of each parse, so a call without -uuid or
            // -machine leaves searchKey empty.
            this.searchKey = "";
            this.isUuid = false;
            // The command takes no positional parameters; the first one found is reported as
            // unknown.
            if (this.CommandParams.Length > 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, new object[] { "Parameter", this.CommandParams[0] });
                return false;
            }

            // -uuid and -machine both set searchKey, so they are rejected when given together.
            if (OptionParamTable.ContainsKey("-uuid") && OptionParamTable.ContainsKey("-machine"))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, new object[] { "-machine", "-uuid" });
                return false;
            }

            if (OptionParamTable.ContainsKey("-uuid"))
            {
                // The option must carry exactly one value; for example "-uuid a b" has two values
                // and fails.
                if (OptionParamTable["-uuid"].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, new object[] { "Parameter", "-uuid" });
                    return false;
                }

                this.searchKey = OptionParamTable["-uuid"][0];
                 // Only text that Util.Utility.IsUUID accepts is kept; isUuid is set only after
                 // that check passes.
                 if(!Util.Utility.IsUUID(this.searchKey))
                 {
                     this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, new object[] { "-uuid", this.searchKey });
                     return false;
                 }
                this.isUuid = true;
            }
            else if (OptionParamTable.ContainsKey("-machine"))
            {
                if (OptionParamTable["-machine"].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, new object[] { "Parameter", "-machine" });
                    return false;
                }

                // The machine name is not checked here; it is resolved only when Invoke calls
                // SearchMachine.
                this.searchKey = OptionParamTable["-machine"][0];
            }
            if (OptionParamTable.ContainsKey("-setting"))
            {
                // -setting is a plain flag, so any value given with it is an error.
                if (OptionParamTable["-setting"].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, new object[] { "Parameter", "-setting" });
                    return false;
                }
            }
            return true;
        }

        protected override string Invoke()
        {
            List<Model.MachineAccount> accountList = null;
            // With no key, every account is listed. Otherwise the key is resolved to a machine
            // Guid in the resource view, and only accounts with that parent id are listed.
            if (string.IsNullOrEmpty(this.searchKey))
            {
                accountList = new List<Model.MachineAccount>(Context.Instance.Proxy.EnumerateMachineAccount());
            }
            else
            {
                Guid uuid = Util.Utility.SearchMachine(this.searchKey, DataAccess.ViewType.ResourceView, this.isUuid);

                accountList = new List<Model.MachineAccount>(Context.Instance.Proxy.EnumerateMachineAccountByParentId(uuid));
            }

            // -setting switches the output to CSV and returns before the labelled listing.
            if (OptionParamTable.ContainsKey("-setting"))
            {
                this.OutputCsv(accountList);
                return null;
            }

            string showFormat = "  {0,-25} : {1}";
            // count advances only for accounts that are printed. If the second of three accounts
            // is skipped, the output shows [1] and [2].
            int count = 1;
            foreach (Model.MachineAccount account in accountList)
            {
                // Accounts whose parent id has a server definition are left out of the listing.
                if (Context.Instance.Proxy.QueryServerDefinition(account.ParentId) != null)
                {
                    continue;
                }
                // These defaults are shown when QueryMachine finds no machine for the account's
                // parent id.
                string machineName = "No Data";
                string uuidString = Guid.Empty.ToString();

                Model.Machine resource = Context.Instance.Proxy.QueryMachine(account.ParentId);
                if (resource != null)
                {
                    machineName = resource.Name;
                    uuidString = resource.Uuid.ToString();
                }

                Console.WriteLine("  [{0}]", count++);
                Console.WriteLine(showFormat, "MachineName", machineName);
                Console.WriteLine(showFormat, "UUID", uuidString);
                Console.WriteLine("  MachineAccount");
                Console.WriteLine(showFormat, "  UserName", account.UserName);
                Console.WriteLine(showFormat, "  HostName", account.Hostname);
                Console.WriteLine();

                if (account.Protocols != null)
                {
                    foreach (Model.Protocol protocol in account.Protocols)
                    {
                        // Each protocol prints its connect status with the time of its last
                        // change, converted to local time.
                        string statusString = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", protocol.ConnectStatus, protocol.TimeOfLastChange.ToLocalTime());
                        Console.WriteLine(showFormat, "  Connection Status", statusString);

                        if (resource != null)
                        {
                            // Virtual machines and lost virtual machines show "-" for monitoring,
                            // and continue skips the ON/OFF line. When the machine is unknown,
                            // ON/OFF is printed instead.
                            if ((resource.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine
                                || (resource.Type & MachineType.LostVirtualMachine) == MachineType.LostVirtualMachine)
                            {
                                Console.WriteLine(showFormat, "  Monitoring", "-");
                                continue;
                            }

                        }
                        Console.WriteLine(showFormat, "  Monitoring", protocol.MonitoringEnable ? "ON" : "OFF");
                    }
                }
            }
            return null;
        }

        // Applies the same filtering and defaults as Invoke but writes one CSV row per account.
        // Each protocol's status and each monitoring value are joined with commas into one
        // double-quoted field apiece, so a row keeps six columns however many protocols there are.
        private void OutputCsv(List<Model.MachineAccount> machineAccountList)
        {
            string format = "{0},{1},{2},{3},{4},{5}";
            Console.WriteLine(format, new object[]{"#MachineName", "UUID", "UserName", "HostName", "Connection Status", "Monitoring"});

            foreach (Model.MachineAccount account in machineAccountList)
            {
                if (Context.Instance.Proxy.QueryServerDefinition(account.ParentId) != null)
                {
                    continue;
                }
                string machineName = "No Data";
                string uuidString = Guid.Empty.ToString();

                Model.Machine resource = Context.Instance.Proxy.QueryMachine(account.ParentId);
                if (resource != null)
                {
                    machineName = resource.Name;
                    uuidString = resource.Uuid.ToString();
                }

                // The two lists get one entry per protocol, so their entries line up by index.
                List<string> statusList = new List<string>();
                List<string> monitorList = new List<string>();
                if (account.Protocols != null)
                {
                    foreach (Model.Protocol protocol in account.Protocols)
                    {
                        statusList.Add(string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", protocol.ConnectStatus, protocol.TimeOfLastChange.ToLocalTime()));

                        if (resource != null)
                        {
                            if ((resource.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine
                                || (resource.Type & MachineType.LostVirtualMachine) == MachineType.LostVirtualMachine)
                            {
                                monitorList.Add("-");
                                continue;
                            }

                        }
                        monitorList.Add(protocol.MonitoringEnable ? "ON" : "OFF");
                    }
                }
                // An account with no protocols gets "" in both of its last two columns.
                Console.WriteLine(format, machineName, uuidString, account.UserName, account.Hostname, 
                                 string.Format("\"{0}\"", string.Join(",", statusList)), string.Format("\"{0}\"", string.Join(",", monitorList))
                                );
            }
        }
    }

    [CommandAttribute("unregist machine", Alias = "unregister machine")]
    [CommandConstantsAttribute(MinParamNumber = 2, Options = new string[] { "-d" })]
    [CommandAttribute("unregister machine", Help = "COMMANDUnregisterMachine", Description = "TargetUnregisterMachine")]
    class UnregisterMachine : CommandBase
    {
        // The group path with backslash separators; a single backslash stands for the root.
        string resourceGroupPath;
        // Machine names to act on, kept free of duplicates regardless of case.
        List<string> machineNameList;
        // Set only by -d; it makes Invoke unregister the machines after changing their status.
        bool isDetele;

        protected override bool ParseParams(string[] args)
        {
            this.machineNameList = new List<string>();
            //convert '/' to '\'
            this.resourceGroupPath = CommandParams[0].Replace("/", "\\");
            for (int loopCount = 1; loopCount < this.CommandParams.Length; loopCount++)
            {
                // Names that repeat regardless of case are rejected; for example "PC1 pc1" fails
                // on pc1.
                if(this.machineNameList.Exists(name=>this.CommandParams[loopCount].Equals(name,StringComparison.InvariantCultureIgnoreCase)))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, new object[] { "MachineName", this.CommandParams[loopCount] });
                    return false;
                }
                this.machineNameList.Add(this.CommandParams[loopCount]);
            }

            if (OptionParamTable.ContainsKey("-d"))
            {
                // -d takes no value.
                if (OptionParamTable["-d"].Length > 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, new object[] { "Parameter", "-d" });
                    return false;
                }
                this.isDetele = true;
            }
            return true;
        }

        protected override string Invoke()
        {
            List<Guid> machineUuidList = new List<Guid>();
            Guid parentUuid = Guid.Empty;
            int duplicateCount = 0;
            ZenvoNor.DataAccess.TreeNodeItem targetNode = null;
            // The whole resource-view tree is fetched once and reused for every group and machine
            // lookup below.
            var resourceTreeNode = Context.Instance.Proxy.EnumerateTreeNodeItemAll(DataAccess.ViewType.ResourceView);

            //name check
            if (this.resourceGroupPath != "\\")
            {
                // Each segment is looked up under the Guid returned for the one before it, so
                // "Rack1\Sub" finds Sub inside Rack1. RemoveEmptyEntries ignores doubled or
                // trailing separators.
                foreach (string name in this.resourceGroupPath.Split(new char[]{'\\'},StringSplitOptions.RemoveEmptyEntries))
                {                    
                    parentUuid = Util.Utility.SearchNode(name, parentUuid, resourceTreeNode, out duplicateCount,out targetNode);
                }

                // The last segment must resolve to a node that is a Rack or UserSetting group;
                // otherwise the path is reported as not found.
                if(targetNode == null || (targetNode.PhysicalGroupType != PhysicalGroupType.Rack && targetNode.PhysicalGroupType != PhysicalGroupType.UserSetting))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, new object[] { "GroupName", this.resourceGroupPath }));
                }
            }

            foreach(string name in this.machineNameList)
            {
                // Each machine is searched only directly under the resolved group, and it must be
                // a node with a non-zero MachineType.
                duplicateCount =0;
                Guid num = Util.Utility.SearchMachineNode(name, parentUuid, resourceTreeNode, out duplicateCount, out targetNode);
                if (targetNode == null || targetNode.MachineType == 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, new object[] { "Machine Name", name }));
                }
                // More than one match under the same group makes the name ambiguous, so the
                // command stops.
                if (1 < duplicateCount)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.SameMachineNameExist, new object[] { name }));
                }
                machineUuidList.Add(num);
            }

            // All names are resolved before this call, so a bad name throws before any machine's
            // status changes. All machines are then set to Discovered in one call.
            Context.Instance.Proxy.ChangeMachinesManagedStatus(machineUuidList.ToArray(), parentUuid, ManagedStatus.Discovered);

            // With -d the machines are also unregistered and the proxy's returned string becomes
            // the command result; otherwise Invoke returns null.
            if (this.isDetele)
            {
                return Context.Instance.Proxy.UnregisterMachine(machineUuidList.ToArray());
            }

            return null; 
        }
    }

}
