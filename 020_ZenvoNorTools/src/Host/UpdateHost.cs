/*
 * Implements the "update host" command, which edits one host definition inside a server group.
 * ParseParams reads the group path, the host name and a series of dash options into instance
 * fields, and Invoke then acts only on those fields, so ParseParams must run first. Invoke hands
 * control to MoveHost when a group change was requested. Otherwise it loads the group and its host
 * list and checks that the options fit the group's default model and operating system. It then
 * edits the matching ServerDefinition in memory and writes it back with one UpdateServerDefinition
 * call, while tags go through their own proxy call. ParameterLogging writes the command line to
 * the debug log with the password value masked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Host
{
    [Command("updatehost", Alias = "update host")]
    [Command("uphost", Alias = "update host")]
    [Command("up host", Alias = "update host")]
    [Command("update host", Help = "COMMANDUpdateHost", Description = "TargetUpdateHost")]
    [CommandConstants(MinParamNumber = 4)]
    [ConcealLog(Original = true)]
    class UpdateHost : CommandBase
    {
		List<string> hostList        = new List<string>();
		
		string[]    ipArray          = { "ipaddress", "netmask", "gateway" };
		/// <summary>
		/// Group resolved from groupPath inside Invoke; it stays null until Invoke runs.
		/// </summary>
		ServerGroup group            = null;

        string groupPath             = "";
        /// <summary>
        /// hostName is the existing host to edit (second positional argument); uphostName is the
        /// new name from -name and stays null when no rename is asked for.
        /// </summary>
        string hostName              = null;
        string uphostName            = null;
        string tagName               = null;
        string productKey            = null;
        string password              = null;
        string destinationGroupPath  = "";

        /// <summary>
        /// True only when -p carried a value; it is passed as the second argument of
        /// UpdateServerDefinition, so clearing the password with a bare -p leaves it false.
        /// </summary>
        bool passflg                 = false;
        /// <summary>
        /// Each *Delete flag means its option was given without a value, which Invoke treats as
        /// "clear this property"; a delete flag and a value for the same option exclude each other
        /// during parsing.
        /// </summary>
        bool changeGroup             = false;
        bool deleteHost              = false;
        bool tagDelete               = false;
        bool productDelete           = false;
        bool passwordDelete          = false;

        /// <summary>
        /// emergency holds the lower-cased -emergency value, optimizedPlacementFlag the bits that
        /// value maps to, and isSetEmergency whether the option appeared at all.
        /// </summary>
        string emergency             = null;
        OptimizedPlacementFlag optimizedPlacementFlag = OptimizedPlacementFlag.None;
        bool isSetEmergency          = false;

        /// <summary>
        /// -1 is the "not given" sentinel; a parsed value is always within 1 to 5, so Invoke can
        /// test priority &gt; 0.
        /// </summary>
        int priority                 = -1;
        string evacuationPolicy      = null;
        /// <summary>
        /// Stays None for "open" and becomes KeepReserved for "keep"; Invoke uses it only in the
        /// "keep" case.
        /// </summary>
        OptimizedPlacementFlag evacuationPolicyFlag = OptimizedPlacementFlag.None;

        /// <summary>
        /// Lower-cased "on" or "off" from -autostartup, or null when the option is absent.
        /// </summary>
        string autoStartup           = null;

        /// <summary>
        /// Parameter setting
        /// </summary>
        /// <param name="args"></param>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // Every field is reset before parsing so that values from an earlier parse on this
            // instance never carry over; Invoke relies on null, false and -1 meaning "option not
            // given".
            group = null;
            groupPath = "";
            hostName = null;
            uphostName = null;
            productKey = null;
            tagName = null;
            password = null;
            passflg = false;
            changeGroup = false;
            destinationGroupPath = "";
            deleteHost = false;
            productDelete = false;
            tagDelete = false;
            passwordDelete = false;
            emergency = null;
            optimizedPlacementFlag = OptimizedPlacementFlag.None;
            isSetEmergency = false;
            priority = -1;
            evacuationPolicy = null;
            evacuationPolicyFlag = OptimizedPlacementFlag.None;
            autoStartup = null;

            // Forward slashes become backslashes, e.g. "Group1/Sub" turns into "Group1\Sub". The
            // first two arguments are positional, which is why the option loop starts at index 2.
            this.groupPath = args[0].Replace("/", "\\");
            this.hostName = args[1];

            int i;
            for (i = 2; i < args.Length; i++)
            {
                // Only the option name is lower-cased here, so "-Name" and "-NAME" both match;
                // values are read from args as typed unless a case lowers them below.
                string argString = args[i].ToLower(CultureInfo.CurrentCulture);
                //The beginning of "-" in determination
                switch (argString)
                {
                    case "-name":
                        // A second -name is rejected once the first one has set a non-empty value.
                        if (!String.IsNullOrEmpty(uphostName))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        // ++i moves onto the option's value; when none is left, the error names
                        // the option itself through args[i - 1].
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        this.uphostName = args[i];
                        break;

                    case "-product":
                        // -product may appear once, whether with a key or as a bare clear.
                        if (this.productDelete || !String.IsNullOrEmpty(productKey))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        // With no following token, or a following token starting with "-",
                        // -product means "clear the key". The --i steps back so the loop's i++
                        // re-reads that token as the next option, e.g. "-product -tag x" clears
                        // the key and still applies "-tag x".
                        i++;
                        if (i >= args.Length)
                        {
                            productDelete = true;
                            break;
                        }
                        if (args[i].Substring(0, 1) == "-")
                        {
                            productDelete = true;
                            --i;
                            break;
                        }
                        productKey = args[i];
                        // Accepts five groups of five word characters joined by hyphens, e.g.
                        // "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE"; "AAAA-BBBBB" fails with a format error.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(productKey, @"^\w{5}(-\w{5}){4}$"))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "ProductKey", productKey);
                            return false;
                        }
                        break;

                    case "-tag":
                        if (this.tagDelete|| !String.IsNullOrEmpty(tagName))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        // Same value-or-clear rule as -product: "-tag" at the end or before
                        // another option sets tagDelete instead of tagName.
                        i++;
                        if (i >= args.Length)
                        {
                            tagDelete = true;
                            break;
                        }
                        if (args[i].Substring(0, 1) == "-")
                        {
                            tagDelete = true;
                            --i;
                            break;
                        }

                        this.tagName = args[i];
                        break;

                    case "-p":
                        // Same value-or-clear rule again; passflg marks a supplied password and
                        // passwordDelete a bare -p.
                        if (this.passwordDelete || passflg)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[i]);
                            return false;
                        }
                        i++;
                        if (i >= args.Length)
                        {
                            passwordDelete = true;
                            break;
                        }
                        if (args[i].Substring(0, 1) == "-")
                        {
                            passwordDelete = true;
                            --i;
                            break;
                        }
                        passflg = true;
                        this.password = args[i];
                        break;

                    case "-changegroup":
                        // changeGroup is handed to CheckFlg by reference, and this is the only
                        // place in the loop where it can leave false; a destination group path
                        // must follow the option.
                        ZenvoNor.Tools.Util.Utility.CheckFlg(ref changeGroup, args[i]);
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }
                        destinationGroupPath = args[i];
                        break;

                    case "-emergency":
                        // No duplicate check here, so a repeated -emergency simply overwrites the
                        // earlier value, and the last one wins.
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        emergency = args[i].ToLower();

                        // The value is compared lower-cased, so "ON" works. "on" maps to Reserved,
                        // "off" to None, and "opened" to Reserved|Opened; anything else is an
                        // invalid-value error.
                        switch (emergency)
                        {
                            case "on":
                                optimizedPlacementFlag = OptimizedPlacementFlag.Reserved;
                                break;
                            case "off":
                                optimizedPlacementFlag = OptimizedPlacementFlag.None;
                                break;
                            case "opened":
                                optimizedPlacementFlag = OptimizedPlacementFlag.Reserved
                                                       | OptimizedPlacementFlag.Opened;
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-emergency", args[i]);
                                return false;
                        }

                        // Recorded separately because "off" maps to None, which is
                        // indistinguishable from the field's unset value.
                        isSetEmergency = true;
                        break;

                    case "-priority":
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        // int.Parse fails on non-numbers and on values outside the int range;
                        // both, e.g. "abc" or "99999999999", are reported as a format error.
                        try
                        {
                            priority = int.Parse(args[i]);
                        }
                        catch
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-priority", args[i]);
                            return false;
                        }

                        // "3" passes, while "0" or "6" parse but are rejected as invalid values.
                        if (priority < 1 || priority > 5)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,"-priority", args[i]);
                            return false;
                        }
                        break;

                    case "-evacuationpolicy":
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        evacuationPolicy = args[i].ToLower();

                        // "open" leaves evacuationPolicyFlag at None and "keep" sets KeepReserved;
                        // any other word is rejected.
                        switch (evacuationPolicy)
                        {
                            case "open":
                                break;
                            case "keep":
                                evacuationPolicyFlag = OptimizedPlacementFlag.KeepReserved;
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-evacuationpolicy", args[i]);
                                return false;
                        }
                        break;

                     case "-autostartup":
                        if (++i >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[i - 1]);
                            return false;
                        }

                        autoStartup = args[i].ToLower();

                        // Only "on" and "off" (any case) are accepted.
                        if ((autoStartup != "on") && (autoStartup != "off"))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-autostartup", args[i]);
                            return false;
                        }
                        break;

                    default:
                        // Any unrecognised token is rejected, including a third positional
                        // argument.
                        ParameterCheckErrorString = string.Format(
                            CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", args[i]);
                        return false;
                }
            }

            Logger.CompleteMessage();
            return true;
        }
        /// <summary>
        /// Do
        /// </summary>
        /// <returns>command result</returns>
        protected override String Invoke()
        {
            Logger.StartMessage();

            // A group change is handled before anything else, so with -changegroup the other
            // parsed options take no effect.
            if (changeGroup)
            {
                return MoveHost();
            }
            if (deleteHost)
            {
                return DeleteHost();
            }
            else
            {
                /// Proxy
                UniversalConnectorServerClient proxy = Context.Instance.Proxy;

                /// To get the group information of the target
                this.group = proxy.QueryGroupByPath(ViewType.GroupView, groupPath);
                // Only a General group is accepted for editing; any other type throws a type error
                // naming the group type.
                if (group.Type != ServerGroupType.General)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        Resource.TypeError, "GroupType", group.Type));
                }

                // The default model decides which placement options are allowed: -emergency and
                // -evacuationpolicy need a VMServer model, and -autostartup needs a VM model. With
                // no model, the checks throw with an empty type in the message.
                ServerGroup defaultModel = ZenvoNor.Tools.Util.Utility.GetDefaultModel(group);

                if (isSetEmergency || !String.IsNullOrEmpty(evacuationPolicy))
                {
                    if (defaultModel == null
                     || defaultModel.Type != ServerGroupType.VMServer)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            Resource.TypeError, "MachineType", defaultModel != null ? defaultModel.Type.ToString() : string.Empty));
                    }
                }

                if (!String.IsNullOrEmpty(autoStartup))
                {
                    if (defaultModel == null
                     || defaultModel.Type != ServerGroupType.VM)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            Resource.TypeError, "MachineType", defaultModel != null ? defaultModel.Type.ToString() : string.Empty));
                    }
                }

                /// Host definition list to get the specified group to
                ServerDefinitionCollection hostlist = proxy.EnumerateServerDefinitionOfGroup(group.Identifier);

                ServerDefinition host = null;

                //Corresponding to the modified host name lists the existence of a host definition check
                if (uphostName != null)
                {
                    // Case-insensitive collision check across the group. Because the host being
                    // edited is in the list too, renaming "web01" to "WEB01" is also rejected.
                    ServerDefinition uphost = hostlist.Find(delegate(ServerDefinition host1)
                        {
                            return host1.HostName.Equals(uphostName, StringComparison.CurrentCultureIgnoreCase);
                        });
                    if (uphost != null)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            Resource.AlreadyDefined, "HostName", uphostName));
                    }
                }
                // The target host is found by comparing upper-cased names, so the match ignores
                // case; the first match wins.
                foreach (ServerDefinition hostDef in hostlist)
                {
                    if (hostDef.HostName.ToUpper(CultureInfo.CurrentCulture) == hostName.ToUpper(CultureInfo.CurrentCulture))
                    {
                        host = hostDef;
                        break;
                    }
                }
                if (host == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        Resource.NotFound2, "HostName", hostName, "Group"));
                }
                //Corresponding to the modified host name
                if (uphostName != null)
                {
                    // The rename only changes the in-memory object; it is persisted by
                    // UpdateServerDefinition at the end.
                    host.HostName = uphostName;
                }
                if (!string.IsNullOrEmpty(productKey))
                {
                    // Product keys are allowed only for the three Windows operating system types.
                    // This check runs before any proxy write, so an unsuitable OS stops the
                    // command with nothing changed.
                    if (group.OperatingSystemType != OperatingSystemType.WindowsClient
                     && group.OperatingSystemType != OperatingSystemType.WindowsIpf
                     && group.OperatingSystemType != OperatingSystemType.WindowsServer)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            Resource.TypeError, "OSType", group.OperatingSystemType));
                    }
                    host.ProductKey = productKey;
                }
                else if (this.productDelete)
                {
                    // A bare -product clears the key by writing an empty string.
                    host.ProductKey = string.Empty;
                }

                if (!String.IsNullOrEmpty(tagName))
                {
                    String Tag_Name = tagName;
                    // Tags are written immediately through SetTagByHostId rather than through the
                    // final definition update, so a tag change has already been sent when a later
                    // call throws.
                    proxy.SetTagByHostId(host.Identifier, Tag_Name);
                }
                else if (tagDelete)
                {
                    tagName = string.Empty;
                    // A bare -tag clears the tag by sending an empty string.
                    proxy.SetTagByHostId(host.Identifier, tagName);
                }
                if (!string.IsNullOrEmpty(password))
                {
                    host.Password = password;
                }
                else if (passwordDelete)
                {
                    // A bare -p clears the password by setting null, unlike the product key, which
                    // uses an empty string.
                    host.Password = null;
                }

                // Only the Opened and Reserved bits are touched. Starting from
                // Opened|Reserved|AutoStartup: "on" leaves Reserved|AutoStartup, "opened" leaves
                // all three set, and "off" leaves AutoStartup alone.
                if (isSetEmergency)
                {
                    switch (emergency)
                    {
                        case "off":
                            // Clear "Emergency" and "Prohibition of scheduling"
                            host.OptimizedPlacementFlag &= ~(OptimizedPlacementFlag.Opened
                                                           | OptimizedPlacementFlag.Reserved);
                            break;
                        case "opened":
                            // Clear "Emergency" and "Prohibition of scheduling"
                            host.OptimizedPlacementFlag &= ~(OptimizedPlacementFlag.Opened
                                                           | OptimizedPlacementFlag.Reserved);
                            host.OptimizedPlacementFlag |= optimizedPlacementFlag;
                            break;
                        case "on":
                            // Emergency, clears the schedule prohibited
                            host.OptimizedPlacementFlag &= ~(OptimizedPlacementFlag.Opened);
                            host.OptimizedPlacementFlag |= optimizedPlacementFlag;
                            break;
                    }
                }

                if (!String.IsNullOrEmpty(evacuationPolicy))
                {
                    switch (evacuationPolicy)
                    {
                        // "open" removes the KeepReserved bit and "keep" adds it; other bits are
                        // kept as they are.
                        case "open":  // In the open
                            host.OptimizedPlacementFlag &= ~(OptimizedPlacementFlag.KeepReserved);
                            break;
                        case "keep":  // On hold
                            host.OptimizedPlacementFlag |= evacuationPolicyFlag;
                            break;
                    }
                }

                if (!String.IsNullOrEmpty(autoStartup))
                {
                    switch (autoStartup)
                    {
                        case "on":  // Enable (default)
                            // Only the AutoStartup bit changes; the emergency and evacuation bits
                            // set above are preserved.
                            host.OptimizedPlacementFlag |= OptimizedPlacementFlag.AutoStartup;
                            break;
                        case "off": // Disable
                            host.OptimizedPlacementFlag &= ~(OptimizedPlacementFlag.AutoStartup);
                            break;
                    }
                }

                // -1 means -priority was absent, so the host keeps its current priority.
                if (priority > 0)
                {
                    host.Priority = priority;
                }

                //Update a host
                proxy.UpdateServerDefinition(host, passflg);
            }

            Logger.CompleteMessage();
            return null;
        }
        /// <summary>
        /// To change group
        /// </summary>
        string MoveHost()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            // Get the group specified by move-source
            ServerGroup sourceGroup = proxy.QueryGroupByPath(ViewType.GroupView, groupPath);
            // Any source group type except Category is accepted here, unlike the General-only rule
            // in Invoke.
            if (sourceGroup.Type == ServerGroupType.Category)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", sourceGroup.Type));
            }

            Logger.DebugLogging("SourceGroupName: " + proxy.GetGroupFullPath(sourceGroup.Identifier));

            // Get the model definition specified by move-destination
            ServerGroup destinationGroup = proxy.GetCategoryOrModelByPath(destinationGroupPath);

            Logger.DebugLogging("DestinationGroupName: " + proxy.GetGroupFullPath(destinationGroup.Identifier));

            // Host belonging to the group definition to get to
            ServerGroup getHostGroup = sourceGroup;

            //Group returns the model if you select, To the parent group of the model if not
            if (sourceGroup.Type != ServerGroupType.General)
            {
                getHostGroup = proxy.GetParentGroup(sourceGroup.Identifier);
            }

            //Host specified empty group?
            if (getHostGroup == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, "Group"));
            }

            ServerDefinitionCollection moveHosts = proxy.EnumerateServerDefinitionOfGroup(getHostGroup.Identifier);
            // Guid.Empty marks "not found" until a case-insensitive name match supplies the host's
            // identifier.
            Guid moveHostId = Guid.Empty;
            //Host you want to change group specified host of exist groups?
            foreach (ServerDefinition host in moveHosts)
            {
                if (hostName.Equals(host.HostName, StringComparison.CurrentCultureIgnoreCase))
                {
                    moveHostId = host.Identifier;
                    break;
                }
            }
            if (moveHostId == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    Resource.NotFound2, "HostName", hostName, "Group"));
            }

            //To change the group
            proxy.MoveHost(new Guid[] { moveHostId }, destinationGroup.Identifier);

            return null;
        }
        /// <summary>
        /// Delete the host does not belong to the Category in the case there is no host, and host delete the group
        /// </summary>
        /// <returns></returns>
        string DeleteHost()
        {
            // Scans every server definition on the server and deletes each one whose owner group
            // is not General, logging its name first. This issues one group query per host.
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            // Acquisition of host list
            ServerDefinitionCollection hostlist = proxy.EnumerateServerDefinition();
            ServerGroup sg;
            string msg;
            foreach (ServerDefinition host in hostlist)
            {
                //Group I don't belong?
                sg = proxy.QueryGroup(host.OwnerGroupId);
                if (sg.Type != ServerGroupType.General)
                {
                    msg = string.Format("illegal Host : {0} is deleted", host.HostName);
                    Logger.DebugLogging(msg);
                    proxy.DeleteServerDefinition(host.Identifier);
                }
            }
            return null;
        }


        /// <summary>
        /// Command execution log is printed parameters
        /// </summary>
        protected override void ParameterLogging()
        {
            // Rebuilds the command line for the debug log with the password replaced, e.g. "grp
            // host -p secret -tag x" is logged as "grp host -p **** -tag x".
            List<string> loggingParams = new List<string>();

            if (CommandParams.Length == 0)
            {
                return;
            }

            for (int i = 0; i < CommandParams.Length; i++)
            {
                string str = CommandParams[i];
                loggingParams.Add(str);
                if (string.Equals("-p", str.ToLower()))
                {
                    i++;
                    if (i >= CommandParams.Length)
                    {
                        break;
                    }
                    // When -p is followed by another option, i-- and continue make the loop log
                    // that option normally, so "-p -tag x" is logged unchanged.
                    if (CommandParams[i].Substring(0, 1) == "-")
                    {
                        i--;
                        continue;
                    }
                    loggingParams.Add("****");
                }
            }

            Logger.DebugLogging(string.Format("Command Args = [{0}]", string.Join(" ", loggingParams.ToArray())));
        }
    }
}
