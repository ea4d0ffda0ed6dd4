/*
 * Changes the settings of an existing server group, which is addressed by a path given as the
 * first argument. ParseParams walks the remaining arguments, checks each option, and records
 * either its value or a "delete" flag in instance fields. Invoke works from those fields, so
 * ParseParams must have succeeded on the same instance first. Invoke then resolves the group,
 * checks each recorded option against the group's type and its subgroups' type, copies the values
 * onto the group and commits them. Placement settings, virtual networks and host profile data go
 * through separate calls, some before and some after the main group update. ParameterLogging
 * writes the arguments to the debug log with password values masked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Group
{
    /// <summary>
    /// UpdateGroup Commands Class
    /// </summary>
    [Command("update group", Help = "COMMANDUpdateGroup", Description = "TargetUpdateGroup")]
    [Command("upgroup", Alias = "update group")]
    [Command("updategroup", Alias = "update group")]
    [Command("up group", Alias = "update group")]
    [ConcealLog(Original = true)]

    [CommandConstants(
    MinParamNumber = 1,
    Options = new string[] { "-p", "-pool", "-policy", "-higherpolicy", "-priority", "-vnet", "-vms", "-optimized",
     "-dpmweb", "-dpmmanager", "-dc", "-vmoptimize", "-loadbound", "-reserve", "-prestriction", "-domain", "-dns",
     "-resource", "-balancelevel", "-scaleoutgroup", "-mailto"})]

    class UpdateGroup : CommandBase
    {

        /// <summary>
        /// group information
        /// </summary>
        ServerGroup group = null;

        /// <summary>
        /// group type list
        /// </summary>
        static Dictionary<string, ServerGroupType> groupTypeList = null;

        /// <summary>
        /// group type list
        /// </summary>
        static Dictionary<string, OperatingSystemType> osTypeList = null;

        /// <summary>
        /// pool range type list
        /// </summary>
        static Dictionary<string, PoolRange> poolRangeTypeList = null;

        /// <summary>
        /// optimization starup type list
        /// </summary>
        static Dictionary<string, string> optimizedStartup = null;

        /// <summary>
        /// pool range
        /// </summary>
        PoolRange poolRange = PoolRange.GroupOnly;

        /// <summary>
        /// group priority
        /// </summary>
        uint groupPriority = 0;

        // Policy names collected by -policy. Null means no names were given, which lets Invoke
        // tell a replacement apart from a clear (policyDelete) and from no policy change at all.
        string[] policyNames = null;
        // Value of -vms, where empty means not given. It is checked against resourcePool in both
        // orders, so -vms and -resource exclude each other.
        string vmsModel = "";
        // Path taken from the first argument with forward slashes turned into backslashes; Invoke
        // resolves it to the group.
        string groupPath = "";
        // "Enabled", "Disabled" or "none" from -optimized. Null means the option was absent, and
        // Invoke sends "none" as an empty value.
        string optimizedFlg = null;
        // Raised only after -vnet's values have been read into virtualPortArray; Invoke then
        // applies those networks after saving the group.
        bool vmUpdateFlg = false;
        // Marks that -pool was given. Only then does Invoke copy poolRange onto the group, and
        // only for General groups.
        bool poolUpdateFlg = false;
        // Set when -policy has no value, either because it is the last argument or because another
        // option follows it; Invoke then commits an empty policy list.
        bool policyDelete = false;
        // Same value-or-delete pattern for -vms; on VM groups it makes Invoke write Guid.Empty as
        // the resource group.
        bool vmsModelDelete = false;

        List<string> groupList = new List<string>();

        // Value of -p. Invoke accepts it only for General groups and places it in the host profile
        // as the group's default password.
        private string password = "";
        // Tells SetHostProfile which password fields change. Both keys are reset to false on every
        // parse; Invoke sets AccountPassword for -p and DomainPassword when a Windows domain
        // password is given.
        private Dictionary<string, bool> updatePasswords = new Dictionary<string, bool>();

        // Addresses from -dpmweb and -dpmmanager. When the matching Delete flag is set instead,
        // the address stays null and Invoke writes that null onto the group, clearing the stored
        // address.
        IPAddress dpmWebIP = null;
        IPAddress dpmManagerIP = null;

        // Set when -dpmweb or -dpmmanager appears with no value. Together with a non-null address,
        // these flags also detect a repeated option.
        bool dpmWebIPDelete = false;
        bool dpmManagerIPDelete = false;

        /// <summary>
        /// virtual network device
        /// </summary>
        string[] virtualPortArray = null;

        ///<summary>
        ///if value has -vnet param and not specified virtual network, vnetDelete is set to TRUE
        ///</summary>
        bool vnetDelete = false;
        /// <summary>
        /// The optimized checks
        /// </summary>
        bool optimizedCheck = false;

        /// <summary>
        /// Target Datacenter
        /// </summary>
        string dcName = "";

        /// <summary>
        /// VM placement optimization
        /// </summary>
        string vmOptimize = "";

        /// <summary>
        /// The number of reserve machines
        /// </summary>
        int numReserveMachines;

        /// <summary>
        /// Placement restriction
        /// </summary>
        string placementRestriction = "";

        /// <summary>
        /// Loadbound parameter
        /// </summary>
        Dictionary<string, string> loadBoundParams = new Dictionary<string, string>();

        //* Domain Setting
        /// <summary>
        /// Domain Suffix Name
        /// </summary>
        private string domainSuffixName = null;

        /// <summary>
        /// Domain Account
        /// </summary>
        private string domainAccount = null;

        /// <summary>
        /// Domain Account Password
        /// </summary>
        private string domainPassword = null;

        //* DNS Setting
        /// <summary>
        /// To Use DNS Settings
        /// </summary>
        private bool dnsSetting = false;

        /// <summary>
        /// Primary IP Address
        /// </summary>
        private IPAddress primaryIpAddress = null;

        /// <summary>
        /// Secondary IP Address
        /// </summary>
        private IPAddress secondaryIpAddress = null;

        /// <summary>
        /// Tertiary IP Address
        /// </summary>
        private IPAddress tertiaryIpAddress = null;

        /// <summary>
        /// Resource Pool Name
        /// </summary>
        private string resourcePool = null;

        ///<summary>
        ///if value has -resource param and not specified resource pool, resourcePoolDelete is set to TRUE
        ///</summary>
        bool resourcePoolDelete = false;

        // Lower-cased -balancelevel value (0 to 3, none or inherit), or null when absent. Invoke
        // sends none and inherit as an empty value.
        private string balanceLevel = null;

        /// <summary>
        /// Is scale out group?
        /// </summary>
        private bool scaleOutGroup = false;

        /// <summary>
        /// Is Specified scale out group?
        /// </summary>
        private bool isSpecifyScaleOutGroup = false;

        /// <summary>
        /// Maximum number of running machines
        /// </summary>
        private int maxRunning = 0;

        /// <summary>
        /// Is maximum number of running machines flag?
        /// </summary>
        private bool isMaxRunning = false;

        /// <summary>
        /// Minimum number of running machines
        /// </summary>
        private int minRunning = 0;

        /// <summary>
        /// Is minimum number of running machines flag?
        /// </summary>
        private bool isMinRunning = false;

        /// <summary>
        /// Number of machines to be added
        /// </summary>
        private int scaleOutCount;

        /// <summary>
        /// Is Number of machines to be added flag?
        /// </summary>
        private bool isScaleOutCount = false;

        /// <summary>
        /// Number of shutdown machines
        /// </summary>
        private int scaleInCount;

        /// <summary>
        /// Is number of shutdown machines flag?
        /// </summary>
        private bool isScaleInCount = false;

        /// <summary>
        /// Is shutdown?
        /// </summary>
        private bool isShutdown = false;

        /// <summary>
        /// Is Specified shutdown?
        /// </summary>
        private bool isSpecifyShutdown = false;

        /// <summary>
        /// mail address
        /// </summary>
        private string mail = "";

        ///<summary>
        ///check whether the -higher-policy option has set before, default is false 
        ///</summary>
        private bool hasSetHigherPolicy = false;
        ///<summary>
        ///whether the group should use higher policy
        ///</summary>
        private bool higherPolicy;

        /// <summary>
        /// Analysis side parameter.
        /// </summary>
        /// <param name="args">Args of parameter.</param>
        /// <returns>Flag that the analysis of the parameter is successful.</returns>
        protected override bool ParseParams(string[] args)
        {
            //* Logging the start of the Method
            Logger.StartMessage();
            // These lookup tables are static, so all instances share them. They are rebuilt on
            // each parse and filled by SetKeyParameter before any option reads them.
            groupTypeList = new Dictionary<string, ServerGroupType>();
            osTypeList = new Dictionary<string, OperatingSystemType>();
            poolRangeTypeList = new Dictionary<string, PoolRange>();
            //*  Variable initialize 
            groupPath = "";
            // Each option field is reset to its "not given" value so that duplicate checks such as
            // policyNames != null or 0 != groupPriority only see options from the current command
            // line.
            group = null;
            poolRange = PoolRange.GroupOnly;
            vmUpdateFlg = false;
            poolUpdateFlg = false;
            groupPriority = 0;
            policyNames = null;
            vmsModel = "";
            policyDelete = false;
            vmsModelDelete = false;
            dpmWebIPDelete = false;
            dpmManagerIPDelete = false;
            vnetDelete = false;
            optimizedFlg = null;
            password = "";
            dpmWebIP = null;
            dpmManagerIP = null;
            optimizedCheck = false;
            dcName = "";
            vmOptimize = "";
            placementRestriction = "";
            loadBoundParams = new Dictionary<string, string>();
            domainSuffixName = null;
            domainAccount = null;
            domainPassword = null;
            primaryIpAddress = null;
            secondaryIpAddress = null;
            tertiaryIpAddress = null;
            dnsSetting = false;
            resourcePool = null;
            resourcePoolDelete = false;

            // Both password keys start as unchanged; Invoke sets them only when it actually places
            // a new password into the host profile.
            updatePasswords["AccountPassword"] = false;
            updatePasswords["DomainPassword"] = false;

            balanceLevel = null;
            scaleOutGroup = false;
            maxRunning = 0;
            minRunning = 0;
            // 1 is the lowest value the scaleoutcount and scaleincount ranges accept. These counts
            // reach the group only when isScaleOutCount or isScaleInCount has been set.
            scaleOutCount = 1;
            scaleInCount = 1;
            isShutdown = false;
            mail = "";

            // poolRangeTypeList, filled here, is the table that -pool later reads through
            // GetPoolRangeType.
            ZenvoNor.Tools.Util.Utility.SetKeyParameter(groupTypeList, osTypeList, poolRangeTypeList);

            //* get the first parameter

            groupPath = args[0].Replace("/", @"\");

            //* analyze the option parameter of UpdateGroup Command.

            for (int index = 1; index < args.Length; index++)
            {
                // Holds the values OptionParamTable keeps for the current option; several cases
                // below reuse it. keyValue and tmp serve -loadbound and -reserve.
                string[] cpuArray = null;

                string[] keyValue;
                uint tmp;
                // Options match regardless of case, and two styles follow. Some cases read the
                // next argument from args and move index themselves. Others take their values from
                // OptionParamTable and advance index by the number of values used, so the next
                // pass lands on the following option.
                switch (args[index].ToLower(CultureInfo.CurrentCulture))
                {

                    case "-p":
                        // -p may appear once, and a non-empty password marks a repeat. Its value
                        // is simply the next argument, even if that argument starts with a dash.
                        if (!string.IsNullOrEmpty(password))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        index++;
                        // After stepping past the option name, an index equal to args.Length means
                        // the option ended the line with no value. The message then names the
                        // option itself, args[index - 1].
                        if (index >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }
                        password = args[index];
                        break;

                    case "-pool":
                        // CheckFlg receives poolUpdateFlg by reference; Invoke relies on that flag
                        // to decide whether to apply poolRange.
                        ZenvoNor.Tools.Util.Utility.CheckFlg(ref this.poolUpdateFlg, args[index]);

                        index++;

                        if (index >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }

                        // GetPoolRangeType maps the value through poolRangeTypeList into
                        // poolRange. A value it does not match produces ValueUnKnown naming both
                        // the option and the value.
                        if (!ZenvoNor.Tools.Util.Utility.GetPoolRangeType(args, index, UpdateGroup.poolRangeTypeList, ref this.poolRange))
                        {
                            SetMessage(Resource.ValueUnKnown, args[index - 1], args[index]);
                            return false;
                        }

                        break;

                    case "-policy":
                        // A repeated -policy is caught through either outcome of the earlier one:
                        // the delete flag or a parsed name array.
                        if (this.policyDelete || this.policyNames != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }

                        // With no following argument, or with one that starts with '-', -policy
                        // means "remove all policies". In the second case index steps back so the
                        // loop reads that token as the next option. Example: "grp -policy
                        // -priority 3" sets policyDelete and still parses -priority 3.
                        index++;
                        if (index >= args.Length)
                        {
                            this.policyDelete = true;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                this.policyDelete = true;
                                index--;
                            }
                            else
                            {
                                try
                                {
                                    // GetPolicyOption takes index by reference and can move it
                                    // past several names. It reports bad input either by returning
                                    // false or by throwing, and both paths end as a parameter
                                    // error rather than an exception.
                                    if (!ZenvoNor.Tools.Util.Utility.GetPolicyOption(args, ref index, ref this.policyNames))
                                    {
                                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-policy");
                                        return false;
                                    }
                                }
                                catch (Exception e)
                                {
                                    this.ParameterCheckErrorString = e.Message;
                                    return false;
                                }
                            }
                        }
                        break;

                    case "-priority":
                        // Zero doubles as "not given"; this works because the range passed to
                        // GetCount starts at 1.
                        if (0 != this.groupPriority)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }

                        index++;
                        if (index >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }
                        // GetCount is called with bounds 1 and 10 and writes the parsed number
                        // into groupPriority.
                        if (!ZenvoNor.Tools.Util.Utility.GetCount(args, index, ref this.groupPriority, 1, 10))
                        {
                            this.SetMessage(Resource.IllegalValueError, args[index - 1], args[index]);
                            return false;
                        }
                        break;

                    case "-vnet":

                        // vnetDelete or vmUpdateFlg being set means -vnet has already appeared on
                        // this line.
                        if (vnetDelete || vmUpdateFlg)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }

                        index++;
                        if (index >= args.Length)
                        {
                            this.vnetDelete = true;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                this.vnetDelete = true;
                                index--;
                            }
                            else
                            {
                                // GetVirtualNetwork moves index by reference over the network
                                // names and fills virtualPortArray. vmUpdateFlg is raised only
                                // after it succeeds.
                                if (!ZenvoNor.Tools.Util.Utility.GetVirtualNetwork(args, ref index, ref this.virtualPortArray))
                                {
                                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-vnet");
                                    return false;
                                }

                                this.vmUpdateFlg = true;
                            }
                        }
                        break;

                    case "-vms":
                        //*  Check for duplicate definition
                        if (vmsModelDelete || !string.IsNullOrEmpty(vmsModel))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        //* check whether specified resource pool option
                        if (resourcePoolDelete || !string.IsNullOrEmpty(resourcePool))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith,
                                args[index], "-resource");

                            return false;
                        }
                        // -vms follows the same value-or-delete pattern as -policy: no value, or a
                        // following option, means clear the VM server model.
                        index++;
                        if (index >= args.Length)
                        {
                            vmsModelDelete = true;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                vmsModelDelete = true;
                                index--;
                            }
                            else
                            {
                                //*  Get the value of the -vms option
                                vmsModel = args[index];
                            }
                        }
                        break;

                    // -optimized always needs a value. The accepted words map to the strings sent
                    // to SetOptimizedPlacement: on becomes Enabled, off becomes Disabled, and none
                    // or inherit become "none", which Invoke turns into an empty string. Each
                    // accepted word also passes optimizedCheck to CheckFlg by reference.
                    case "-optimized":
                        index++;
                        if (index >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }
                        if (args[index].Equals("on", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ZenvoNor.Tools.Util.Utility.CheckFlg(ref optimizedCheck, args[index - 1]);
                            this.optimizedFlg = "Enabled";
                        }
                        else if (args[index].Equals("off", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ZenvoNor.Tools.Util.Utility.CheckFlg(ref optimizedCheck, args[index - 1]);
                            this.optimizedFlg = "Disabled";
                        }
                        else if (args[index].Equals("none", StringComparison.CurrentCultureIgnoreCase) ||
                            args[index].Equals("inherit", StringComparison.CurrentCultureIgnoreCase))
                        {
                            ZenvoNor.Tools.Util.Utility.CheckFlg(ref optimizedCheck, args[index - 1]);
                            this.optimizedFlg = "none";
                        }
                        else
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "-optimized", args[index]);
                            return false;
                        }
                        break;

                    case "-dpmweb":
                        // -dpmweb takes an IP address, or nothing to clear the stored one. Both
                        // delete branches leave the case at once, so the address parse below is
                        // skipped.
                        if (dpmWebIPDelete || dpmWebIP != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        index++;
                        if (index >= args.Length)
                        {
                            dpmWebIPDelete = true;
                            break;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                dpmWebIPDelete = true;
                                index--;
                                break;
                            }
                        }
                        // IPAddress.TryParse accepts IPv4 and IPv6 text. On failure the message
                        // uses the IP_Address label and the rejected text.
                        if (!IPAddress.TryParse(args[index], out dpmWebIP))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, IP_Address, args[index]);
                            return false;
                        }
                        break;

                    case "-dpmmanager":
                        // -dpmmanager repeats the -dpmweb logic for the manager address.
                        if (dpmManagerIPDelete || dpmManagerIP != null)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        index++;
                        if (index >= args.Length)
                        {
                            dpmManagerIPDelete = true;
                            break;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                dpmManagerIPDelete = true;
                                index--;
                                break;
                            }
                        }
                        if (!IPAddress.TryParse(args[index], out dpmManagerIP))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, IP_Address, args[index]);
                            return false;
                        }
                        break;

                    case "-dc":
                        // -dc reads its values from OptionParamTable. More than one value is an
                        // error; exactly one becomes dcName and index skips it. With none, dcName
                        // stays empty, but Invoke still clears the datacenter, because it tests
                        // for the key rather than for a name.
                        if (this.OptionParamTable["-dc"].Length > 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-dc");
                            return false;
                        }
                        if (this.OptionParamTable["-dc"].Length == 1)
                        {
                            this.dcName = this.OptionParamTable["-dc"][0];
                            index++;
                        }
                        break;

                    case "-vmoptimize":
                        // -vmoptimize needs exactly one value, on or off. It becomes
                        // Boolean.TrueString or FalseString ("True" or "False") for the
                        // VMOptimizationIsAvailable placement parameter.
                        cpuArray = OptionParamTable["-vmoptimize"];
                        if (cpuArray.Length != 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-vmoptimize");
                            return false;
                        }
                        switch (cpuArray[0].ToLower())
                        {
                            case "on":
                                this.vmOptimize = Boolean.TrueString;
                                break;
                            case "off":
                                this.vmOptimize = Boolean.FalseString;
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "-vmoptimize", cpuArray[0]);
                                return false;
                        }
                        ++index;
                        break;

                    case "-loadbound":
                        // -loadbound takes one to four key=value pairs, and each key maps to an
                        // extended parameter name. Example: "-loadbound high=80 du=60" stores
                        // HighLoadBound=80 and DesiredLoadUB=60 and advances index by two. The
                        // ordering between the four bounds is checked in Invoke, once the current
                        // settings are known.
                        cpuArray = OptionParamTable["-loadbound"];

                        if (cpuArray.Length < 1 || cpuArray.Length > 4)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-loadbound");
                            return false;
                        }
                        foreach (string value in cpuArray)
                        {
                            // A value with no '=' or with more than one splits into something
                            // other than two parts and is rejected.
                            keyValue = value.Split('=');
                            if (2 != keyValue.Length)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-loadbound", value);
                                return false;
                            }
                            // uint.TryParse refuses negatives and non-numbers, so together with
                            // the upper test the range is 0 to 100.
                            if (!uint.TryParse(keyValue[1], out tmp) || tmp > 100)
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-loadbound", value);
                                return false;
                            }
                            string key = "";
                            switch (keyValue[0].ToLower())
                            {
                                case "high":
                                    key = "HighLoadBound";
                                    break;
                                case "low":
                                    key = "LowLoadBound";
                                    break;
                                case "du":
                                    key = "DesiredLoadUB";
                                    break;
                                case "dl":
                                    key = "DesiredLoadLB";
                                    break;
                                default:
                                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-loadbound", keyValue[0]);
                                    return false;
                            }
                            // The duplicate test runs on the mapped name, so "high=1 HIGH=2" is
                            // caught as a repeat.
                            if (loadBoundParams.ContainsKey(key))
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "-loadbound", keyValue[0]);
                                return false;
                            }
                            // The number is re-formatted from tmp, so "080" is stored as "80".
                            loadBoundParams.Add(key, tmp.ToString());
                            ++index;
                        }
                        break;

                    case "-reserve":
                        // -reserve takes exactly one unsigned number from 0 to 9, kept in
                        // numReserveMachines.
                        cpuArray = OptionParamTable["-reserve"];
                        if (cpuArray.Length != 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-reserve");
                            return false;
                        }
                        if (!uint.TryParse(cpuArray[0], out tmp) || tmp > 9)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-reserve", cpuArray[0]);
                            return false;
                        }
                        numReserveMachines = (int)tmp;
                        ++index;
                        break;

                    case "-prestriction":
                        // -prestriction maps on and off to Enabled and Disabled; an empty
                        // placementRestriction means the option was absent.
                        cpuArray = OptionParamTable["-prestriction"];
                        if (cpuArray.Length != 1)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-prestriction");
                            return false;
                        }
                        switch (cpuArray[0].ToLower())
                        {
                            case "on":
                                placementRestriction = "Enabled";
                                break;
                            case "off":
                                placementRestriction = "Disabled";
                                break;
                            default:
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "-prestriction", cpuArray[0]);
                                return false;
                        }
                        ++index;
                        break;

                    //* option -domain
                    case "-domain":
                        // -domain takes one to three values in a fixed order: suffix, account,
                        // password. Missing later values leave their fields null, and index
                        // advances by however many values were given. Example: "-domain dom1
                        // acct1" sets the suffix and account only.
                        string[] optionValue = OptionParamTable["-domain"];
                        if ((optionValue.Length < 1) || (optionValue.Length > 3))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-domain");
                            return false;
                        }
                        domainSuffixName = optionValue[0];

                        if (optionValue.Length >= 2)
                        {
                            this.domainAccount = optionValue[1];
                        }

                        if (optionValue.Length >= 3)
                        {
                            this.domainPassword = optionValue[2];
                        }
                        index += optionValue.Length;
                        break;

                    //* option -dns
                    case "-dns":
                        // -dns takes up to three addresses, filled in order as primary, secondary
                        // and tertiary, and each one given must parse as an IP address. With zero
                        // values nothing is parsed, but dnsSetting is still set, so Invoke still
                        // writes a DNS entry for NIC 1.
                        string[] dnsOptionValue = this.OptionParamTable["-dns"];
                        if ((dnsOptionValue.Length < 0) || (dnsOptionValue.Length > 3))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Option", "-dns");
                            return false;
                        }

                        //* dns primary
                        if ((dnsOptionValue.Length >= 1) && (!IPAddress.TryParse(dnsOptionValue[0], out this.primaryIpAddress)))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-dns", dnsOptionValue[0]);
                            return false;
                        }

                        //* dns secondary
                        if ((dnsOptionValue.Length >= 2) && (!IPAddress.TryParse(dnsOptionValue[1], out this.secondaryIpAddress)))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-dns", dnsOptionValue[1]);
                            return false;
                        }

                        //* dns tertiary
                        if ((dnsOptionValue.Length >= 3) && (!IPAddress.TryParse(dnsOptionValue[2], out this.tertiaryIpAddress)))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-dns", dnsOptionValue[2]);
                            return false;
                        }

                        this.dnsSetting = true;
                        index += dnsOptionValue.Length;
                        break;

                    case "-resource":
                        // -resource uses the value-or-delete pattern. Like -vms, it is refused
                        // when the other has already been given, whichever comes first.
                        if (resourcePoolDelete || !string.IsNullOrEmpty(resourcePool))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }

                        //* check whether specified vms option
                        if (vmsModelDelete || !string.IsNullOrEmpty(vmsModel))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith,
                                args[index], "-vms");
                            return false;
                        }

                        index++;
                        if (index >= args.Length)
                        {
                            resourcePoolDelete = true;
                        }
                        else
                        {
                            if (args[index].Substring(0, 1) == "-")
                            {
                                resourcePoolDelete = true;
                                index--;
                            }
                            else
                            {
                                //*  Get the value of the -resource option
                                this.resourcePool = args[index];
                            }
                        }
                        break;

                    case "-balancelevel":

                        // -balancelevel needs exactly one value from the listed set. The
                        // comparison ignores case and the stored value is lower-cased, so "None"
                        // and "none" behave alike.
                        if ((OptionParamTable["-balancelevel"].Length == 0) ||
                             (OptionParamTable["-balancelevel"].Length > 1))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option", "-balancelevel");
                            return false;
                        }

                        if (!OptionParamTable["-balancelevel"][0].Equals("0", StringComparison.OrdinalIgnoreCase) &&
                            !OptionParamTable["-balancelevel"][0].Equals("1", StringComparison.OrdinalIgnoreCase) &&
                            !OptionParamTable["-balancelevel"][0].Equals("2", StringComparison.OrdinalIgnoreCase) &&
                            !OptionParamTable["-balancelevel"][0].Equals("3", StringComparison.OrdinalIgnoreCase) &&
                            !OptionParamTable["-balancelevel"][0].Equals("none", StringComparison.OrdinalIgnoreCase) &&
                            !OptionParamTable["-balancelevel"][0].Equals("inherit", StringComparison.OrdinalIgnoreCase))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Option", "-balancelevel");
                            return false;
                        }

                        this.balanceLevel = OptionParamTable["-balancelevel"][0].ToLower();
                        index++;

                        break;

                    //* option -scaleoutgroup
                    case "-scaleoutgroup":
                        // Naming -scaleoutgroup turns the feature on unless an "off" value
                        // follows. isSpecifyScaleOutGroup records that the option was present, so
                        // Invoke edits the scale-out settings. The name list below only decides
                        // between the "missing value" and "invalid value" messages.
                        this.isSpecifyScaleOutGroup = true;
                        this.scaleOutGroup = true;

                        //* options of -scaleoutgroup
                        List<string> scaleOutOption = new List<string>()
                        {
                            "max", "min", "scaleoutcount", "scaleincount", "shutdown"
                        };

                        // At least one value is required.
                        if (OptionParamTable["-scaleoutgroup"].Length <= 0)
                        {
                            this.SetMessage(Resource.FormatError, "-scaleoutgroup", "");
                            return false;
                        }

                        //* option of -scaleoutgroup
                        foreach (string format in this.OptionParamTable["-scaleoutgroup"])
                        {
                            // "on" adds nothing beyond the default already set above; it only uses
                            // up one argument.
                            if (format.ToLower() == "on")
                            {
                                index++;
                                continue;
                            }
                            else if (format.ToLower() == "off")
                            {
                                // "off" must be the only value, so "off max=5" is refused. This
                                // break leaves the foreach loop, and the case then ends.
                                this.scaleOutGroup = false;
                                if (this.OptionParamTable["-scaleoutgroup"].Length > 1)
                                {
                                    this.SetMessage(Resource.InvalidValueError, "-scaleoutgroup", string.Join(" ", this.OptionParamTable["-scaleoutgroup"]));
                                    return false;
                                }
                                index++;
                                break;
                            }

                            // Other values are key=value pairs. Splitting drops empty pieces, so a
                            // lone "=" yields nothing and is skipped. "max" alone or "max=1=2" is
                            // reported as a missing value for a known name. Example: "max=5" gives
                            // data = {max, 5}.
                            string[] data = format.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                            if (data.Length == 0)
                            {
                                index++;
                                continue;
                            }
                            else if (data.Length != 2)
                            {
                                //* option of -scaleoutgroup
                                if (scaleOutOption.Contains(data[0]) == true)
                                {
                                    this.SetMessage(Resource.OptionError, data[0]);
                                    return false;
                                }
                                this.SetMessage(Resource.InvalidValueError, "-scaleoutgroup", format);
                                return false;
                            }

                            // Each branch parses and range-checks its number before raising its
                            // is... flag, so only accepted values are marked for Invoke. Ranges
                            // are max 1 to 10000, min 0 to 10000, and scaleoutcount and
                            // scaleincount 1 to 100.
                            switch (data[0].ToLower())
                            {
                                case "max":
                                    // "unlimited" is stored as 0. Invoke's max/min check treats a
                                    // maximum of 0 as no limit.
                                    if (data[1].ToLower() == "unlimited")
                                    {
                                        this.maxRunning = 0;
                                        this.isMaxRunning = true;
                                        break;
                                    }

                                    if (!int.TryParse(data[1], out maxRunning))
                                    {
                                        this.SetMessage(Resource.InvalidValueError, data[0], data[1]);
                                        return false;
                                    }

                                    if ((1 > maxRunning) || (10000 < maxRunning))
                                    {
                                        this.SetMessage(Resource.IllegalValueError, data[0], data[1]);
                                        return false;
                                    }

                                    this.isMaxRunning = true;
                                    break;

                                case "min":
                                    if (!int.TryParse(data[1], out this.minRunning))
                                    {
                                        this.SetMessage(Resource.InvalidValueError, data[0], data[1]);
                                        return false;
                                    }

                                    if ((0 > this.minRunning) || (10000 < this.minRunning))
                                    {
                                        this.SetMessage(Resource.IllegalValueError, data[0], data[1]);
                                        return false;
                                    }

                                    this.isMinRunning = true;
                                    break;

                                case "scaleoutcount":
                                    if (!int.TryParse(data[1], out this.scaleOutCount))
                                    {
                                        this.SetMessage(Resource.InvalidValueError, data[0], data[1]);
                                        return false;
                                    }

                                    if ((1 > this.scaleOutCount) || (100 < this.scaleOutCount))
                                    {
                                        this.SetMessage(Resource.IllegalValueError, data[0], data[1]);
                                        return false;
                                    }

                                    this.isScaleOutCount = true;
                                    break;

                                case "scaleincount":
                                    if (!int.TryParse(data[1], out this.scaleInCount))
                                    {
                                        this.SetMessage(Resource.InvalidValueError, data[0], data[1]);
                                        return false;
                                    }

                                    if ((1 > this.scaleInCount) || (100 < this.scaleInCount))
                                    {
                                        this.SetMessage(Resource.IllegalValueError, data[0], data[1]);
                                        return false;
                                    }

                                    this.isScaleInCount = true;
                                    break;

                                // shutdown=on selects ScaleInMode.Shutdown in Invoke and off
                                // selects Standby; isSpecifyShutdown records that a choice was
                                // made.
                                case "shutdown":
                                    if (data[1].ToLower() == "on")
                                    {
                                        this.isShutdown = true;
                                    }
                                    else if (data[1].ToLower() == "off")
                                    {
                                        this.isShutdown = false;
                                    }
                                    else
                                    {
                                        this.SetMessage(Resource.IllegalValueError, data[0], data[1]);
                                        return false;
                                    }

                                    this.isSpecifyShutdown = true;
                                    break;

                                // "on=..." or "off=..." is refused, because these switches are
                                // only valid on their own.
                                case "on":
                                case "off":
                                    this.SetMessage(Resource.InvalidValueError, "-scaleoutgroup", string.Join(" ", this.OptionParamTable["-scaleoutgroup"]));
                                    return false;

                                default:
                                    this.SetMessage(Resource.OptionNoExistError, data[0]);
                                    return false;
                            }

                            // One argument is used up for each value handled.
                            index++;
                        }
                        break;

                    case "-mailto":
                        // -mailto may be given once, and its address is the next argument.
                        if (!string.IsNullOrEmpty(this.mail))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        index++;
                        if (index >= args.Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }
                        this.mail = args[index];
                        break;

                    case "-higherpolicy":
                        // -higherpolicy needs a value both in args and in OptionParamTable.
                        // ConvertToBool turns it into the flag or throws, and the exception's
                        // message becomes the parameter error.
                        if (this.hasSetHigherPolicy)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", args[index]);
                            return false;
                        }
                        index++;
                        if (index >= args.Length || 0 == this.OptionParamTable["-higherpolicy"].Length)
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, args[index - 1]);
                            return false;
                        }

                        //* pass to convert the option value
                        try
                        {
                            this.higherPolicy = ZenvoNor.Tools.Util.Utility.ConvertToBool("-higherpolicy", args[index]);
                            this.hasSetHigherPolicy = true;
                        }
                        catch (Exception e)
                        {
                            this.ParameterCheckErrorString = e.Message;
                            return false;
                        }
                        break;
                    default:
                        // Any token not matched above, including a stray value, fails the parse.
                        SetMessage(Resource.InvalidValueError, "Parameter", args[index]);
                        return false;
                }
            }

            //* Logging the end of the Method
            Logger.CompleteMessage();
            // Returning true leaves every field ready for Invoke.
            return true;
        }

        /// <summary>
        /// Update group.
        /// </summary>
        /// <returns>Error message.</returns>
        protected override string Invoke()
        {
            //* Logging the start of the Method
            Logger.StartMessage();

            // proxy carries the direct connector calls made below.
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            // Stays false and is passed unchanged to proxy.UpdateGroup.
            bool resetPortFlg = false;

            // updateGroup refers to the same object as group, so changes made through either name,
            // such as this.group.ResourceGroupId for -dc, reach the object committed below.
            // defaultModel may be null, and later steps check before using it.
            group = ZenvoNor.Tools.Util.Utility.GetGroupFromPath(groupPath);
            ServerGroup updateGroup = group;
            ServerGroup defaultModel = ZenvoNor.Tools.Util.Utility.GetDefaultModel(group);

            //* Check for Group and Type Error
            if (group.Type == ServerGroupType.Unknown)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }

            // A Container subgroup is reported as not found rather than as a type error.
            if (group.SubType == ServerGroupSubType.Container)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName",
                                groupPath));
            }

            // type is the machine type the group governs: a General group takes it from its first
            // subgroup, and other groups from themselves. A General group with no subgroups gives
            // Unknown and stops here.
            ServerGroupType type = GetMachienType(proxy);
            ServerGroupSubType subType = updateGroup.SubType;

            if (type == ServerGroupType.Unknown)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachieType", type));
            }
            // Virtual networks apply only when the group, or failing that its first subgroup, is a
            // VM group. The error names the subgroup's type when a subgroup exists.
            if (vnetDelete || vmUpdateFlg)
            {
                if (group.Type != ServerGroupType.VM)
                {
                    ServerGroupCollection subGroup = proxy.EnumerateSubgroup(group.Identifier);
                    if (null == subGroup || subGroup.Count < 1 || subGroup[0].Type != ServerGroupType.VM)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "ModelType", ((null != subGroup && subGroup.Count > 0) ? subGroup[0].Type : group.Type)));
                    }
                }
            }
            // Policies cannot be changed on a Category group.
            if (policyDelete || policyNames != null)
            {
                if (group.Type == ServerGroupType.Category || group.SubType == ServerGroupSubType.Container)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify2,
                        "Category/Tenant", "-policy"));
                }
            }
            // -p, -pool and -mailto are each limited to General groups.
            if (!string.IsNullOrEmpty(password) && group.Type != ServerGroupType.General)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            if (poolUpdateFlg && (group.Type == ServerGroupType.General))
            {
                updateGroup.PoolServerSearchMode = poolRange;
            }
            else if (poolUpdateFlg && (group.Type != ServerGroupType.General))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            // A new priority is written only when it differs from the current one. Otherwise, if a
            // default model exists, its priority is copied onto the group even when -priority was
            // not given. Example: group priority 5, default model 3, no -priority, so the group is
            // saved with 3.
            if (0 != groupPriority && groupPriority != group.Priority)
            {
                updateGroup.Priority = (int)groupPriority;
            }
            else if (defaultModel != null)
            {
                updateGroup.Priority = defaultModel.Priority;
            }

            //* update the information of mailto
            if (!string.IsNullOrEmpty(this.mail))
            {
                if (group.Type != ServerGroupType.General)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
                updateGroup.MailTo = this.mail;
            }

            // On VM groups, -vms is resolved through VMSModel(vmsModel).ParentId to its resource
            // pools, and finding none is an error. When several are returned, ResourceGroupId
            // keeps the last key enumerated.
            if (!string.IsNullOrEmpty(vmsModel) && group.Type == ServerGroupType.VM)
            {
                Dictionary<ResourcePoolCompound, ServerGroup> resourcepools = proxy.GetResourcePool(ZenvoNor.Tools.Util.Utility.VMSModel(vmsModel).ParentId);
                if (null == resourcepools || resourcepools.Count == 0)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "VMSModelName", vmsModel));
                }
                foreach (ResourcePoolCompound resourcepool in resourcepools.Keys)
                {
                    updateGroup.ResourceGroupId = resourcepool.Identifier;
                }
            }
            else if (!string.IsNullOrEmpty(vmsModel) && group.Type != ServerGroupType.VM)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            else if (vmsModelDelete && group.Type == ServerGroupType.VM)
            {
                // Clearing the model writes Guid.Empty as the resource group.
                updateGroup.ResourceGroupId = Guid.Empty;
            }
            else if (vmsModelDelete && group.Type != ServerGroupType.VM)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }

            // -resource checks both type and subType. An Organization subtype passes the first
            // test through its third clause, but the next test rejects it with an
            // invalid-parameter message.
            if (!string.IsNullOrEmpty(resourcePool) || (resourcePoolDelete))
            {
                //* check target group type
                if ((type != ServerGroupType.VM) && (type != ServerGroupType.Category) && (subType != ServerGroupSubType.Organization))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", type));
                }

                //* check default model group
                if ((updateGroup.SubType == ServerGroupSubType.Organization))
                {
                    throw new ArgumentException
                       (string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", "-resource"));
                }

                if (resourcePoolDelete)
                {
                    updateGroup.ResourceGroupId = Guid.Empty;
                }
                else
                {
                    Guid resourcePoolGuid = Guid.Empty;

                    // Names are compared without regard to case against the pools the proxy lists
                    // as available for this group. The first match wins, and Guid.Empty afterwards
                    // means nothing matched.
                    ResourcePoolCompoundCollection pools = proxy.EnumerateAvailableResourcePool(group.Identifier, false);
                    foreach (ResourcePoolCompound pool in pools)
                    {
                        if (pool.Name.Equals(resourcePool, StringComparison.OrdinalIgnoreCase))
                        {
                            resourcePoolGuid = pool.Identifier;
                            break;
                        }
                    }

                    if (resourcePoolGuid == Guid.Empty)
                    {
                        throw new ArgumentException(
                            string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "ResourcePoolName", resourcePool));
                    }
                    updateGroup.ResourceGroupId = resourcePoolGuid;
                }
            }

            // -optimized applies to VM, VMServer and Category machine types. The setting goes to
            // the default model when that model is a VMServer group, and otherwise to the group
            // itself. This call runs before the main update, so it has already taken effect if a
            // later check throws.
            if (optimizedFlg != null)
            {
                //* Check type error
                if (type != ServerGroupType.VM && type != ServerGroupType.VMServer && type != ServerGroupType.Category)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachineType", type));
                }

                //* check defaultModel group
                ServerGroup proGroup = defaultModel != null && defaultModel.Type == ServerGroupType.VMServer ? defaultModel : updateGroup;

                // optimizedStartup is a static field that is replaced on each use, so it carries
                // only this one key.
                optimizedStartup = new Dictionary<string, string>();
                optimizedStartup["OptimizedStartup"] = (optimizedFlg == "none" ? string.Empty : optimizedFlg);
                proxy.SetOptimizedPlacement(proGroup.Identifier, optimizedStartup);

            }
            // Either form of -dpmweb needs machine type VM. The address written is null when
            // clearing.
            if (dpmWebIP != null && type != ServerGroupType.VM)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            if (dpmWebIPDelete && type != ServerGroupType.VM)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
            }
            if (dpmWebIP != null || dpmWebIPDelete)
            {
                updateGroup.DpmWebIpAddress = dpmWebIP;
            }

            // -dpmmanager accepts the VM and Category machine types, and a new address must be one
            // that ManagerUtility.IsDpmManager recognises.
            if (dpmManagerIP != null)
            {
                if (type == ServerGroupType.VM || type == ServerGroupType.Category)
                {
                    if (!ManagerUtility.IsDpmManager(dpmManagerIP.ToString()))
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DPMManager", dpmManagerIP));
                    }

                    updateGroup.DpmManagerIpAddress = dpmManagerIP;
                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
            }
            else if (dpmManagerIPDelete)
            {
                if (type == ServerGroupType.VM || type == ServerGroupType.Category)
                {
                    // dpmManagerIP is null on this path, so this clears the stored address.
                    updateGroup.DpmManagerIpAddress = dpmManagerIP;
                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
            }

            // -dc works on the option's presence. The resource group is cleared first, then set to
            // the named datacenter if a name was given. The name must resolve in the virtual view
            // to a single Datacenter node; the node type is tested before the match count.
            if (this.OptionParamTable.ContainsKey("-dc"))
            {
                if (ServerGroupType.VMServer != type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }

                this.group.ResourceGroupId = Guid.Empty;

                //* set the datacenter specified by the dc option to the group
                if (!string.IsNullOrEmpty(this.dcName))
                {
                    int treeCount = 0;
                    TreeNodeItem nodeData = ZenvoNor.Tools.Util.Utility.GetTargetTreeNodeItem(ViewType.VirtualView, this.dcName, out treeCount);
                    if (null == nodeData)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DataCenter", this.dcName));
                    }

                    if (PhysicalGroupType.Datacenter != nodeData.PhysicalGroupType)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "DataCenter", this.dcName));
                    }
                    else if (1 < treeCount)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "DataCenter", this.dcName));
                    }
                    else
                    {
                        this.group.ResourceGroupId = nodeData.Guid;
                    }
                }
            }

            // Collects the VMServer-only placement settings so they go out together in one
            // SetOptimizedPlacement call.
            Dictionary<string, string> parameter = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(this.vmOptimize))
            {
                if (ServerGroupType.VMServer != type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
                parameter.Add("VMOptimizationIsAvailable", this.vmOptimize);
            }
            //* check and set the "-loadbound" option value
            if (this.OptionParamTable.ContainsKey("-loadbound"))
            {
                if (ServerGroupType.VMServer != type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }

                // Load bounds are checked as a set. dic starts from the current extended
                // parameters of the default model, or of the group when there is none, and is
                // overlaid with the new values, while parameter receives only the new ones. A
                // value that fails to parse counts as 0. Rules: DL <= DU <= High and DL >= Low.
                // Example: current High 80, DU 70, DL 30, Low 20 with "-loadbound du=90" fails,
                // since 90 > 80.
                Dictionary<string, int> dic = new Dictionary<string, int>();
                string[] elements =
                { "HighLoadBound", "DesiredLoadUB", "DesiredLoadLB", "LowLoadBound" };

                int value = 0;
                foreach (var element in elements)
                {
                    int.TryParse(this.GetExtendedParameter(element, defaultModel, updateGroup), out value);

                    dic.Add(element, value);
                    if (this.loadBoundParams.ContainsKey(element))
                    {
                        parameter.Add(element, this.loadBoundParams[element]);
                        int.TryParse(loadBoundParams[element], out value);
                        dic[element] = value;
                    }
                }
                if (dic["DesiredLoadLB"] > dic["DesiredLoadUB"])
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "dl or du of -loadbound", dic["DesiredLoadUB"]));
                }
                if (dic["DesiredLoadUB"] > dic["HighLoadBound"])
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "du or high of -loadbound", dic["HighLoadBound"]));
                }
                if (dic["DesiredLoadLB"] < dic["LowLoadBound"])
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "dl or low of -loadbound", dic["LowLoadBound"]));
                }
            }
            //* check and set the "-reserve" option value
            if (this.OptionParamTable.ContainsKey("-reserve"))
            {
                if (ServerGroupType.VMServer != type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
                parameter.Add("NumReserveMachines", numReserveMachines.ToString());
            }
            //* check and set the "-prestriction" option value
            if (!string.IsNullOrEmpty(placementRestriction))
            {
                if (ServerGroupType.VMServer != type)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", group.Type));
                }
                parameter.Add("PlacementRestriction", placementRestriction);
            }
            //* execute "SetOptimizedPlacement"
            if (parameter.Count > 0)
            {
                // Unlike -optimized and -balancelevel, these settings go to any existing default
                // model whatever its type, and to the group only when there is none.
                if (defaultModel != null)
                {
                    proxy.SetOptimizedPlacement(defaultModel.Identifier, parameter);
                }
                else
                {
                    proxy.SetOptimizedPlacement(updateGroup.Identifier, parameter);
                }
            }

            // -scaleoutgroup is allowed only on General groups. The sub-values are copied only
            // while the feature is being turned on, so "off" changes just the ScaleOutGroup flag
            // and leaves the group's count fields as they were.
            if (isSpecifyScaleOutGroup)
            {
                //* check for the kind of target group
                if (updateGroup.Type != ServerGroupType.General)
                {
                    throw new ArgumentException(Resource.NotSpecifyScaleOutGroup);
                }

                //* Edit the definition of the scale-out groups
                updateGroup.ScaleOutGroup = this.scaleOutGroup;

                if (this.isMaxRunning && this.scaleOutGroup)
                {
                    updateGroup.MaxRunningCount = this.maxRunning;
                }

                if (this.isMinRunning && this.scaleOutGroup)
                {
                    updateGroup.MinRunningCount = this.minRunning;
                }

                if (this.isScaleOutCount && this.scaleOutGroup)
                {
                    updateGroup.ScaleOutCount = this.scaleOutCount;
                }

                if (this.isScaleInCount && this.scaleOutGroup)
                {
                    updateGroup.ScaleInCount = this.scaleInCount;
                }

                if (this.isSpecifyShutdown && this.scaleOutGroup)
                {
                    updateGroup.ScaleInMode = this.isShutdown ? ZenvoNor.Model.ScaleInMode.Shutdown : ZenvoNor.Model.ScaleInMode.Standby;
                }

                //* check maximum number of running machines and minimum number of running machines
                if ((updateGroup.ScaleOutGroup) && (0 < updateGroup.MaxRunningCount)
                    && (updateGroup.MaxRunningCount < updateGroup.MinRunningCount))
                {
                    // The max/min test reads the values now on the group, so a new minimum is
                    // checked against the stored maximum. Example: stored max 5 with "min=8"
                    // fails, while a max of 0 ("unlimited") skips the test.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-scaleoutgroup", "max < min"));
                }
            }

            // -higherpolicy is accepted only for group types that Utility.IsModel approves.
            if (this.hasSetHigherPolicy)
            {
                if (!ZenvoNor.Tools.Util.Utility.IsModel(updateGroup.Type))
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, "-higherpolicy"));
                }

                updateGroup.UseHigherPolicy = this.higherPolicy;
            }

            // When policies change, the group travels inside a ServerGroupPolicyDetail with the
            // names resolved by GetAvailablePolicy, or with an empty list to clear them. Otherwise
            // UpdateGroup sends the group alone. Whichever call runs saves every field set on
            // updateGroup above.
            if (policyNames != null)
            {
                ServerGroupPolicyDetail detail = GetServerGroupPolicyDetail(updateGroup, ZenvoNor.Tools.Util.Utility.GetAvailablePolicy(policyNames), defaultModel);
                proxy.UpdateServerGroupAndPolicies(detail);
            }
            else if (policyDelete)
            {
                ServerGroupPolicyDetail detail = GetServerGroupPolicyDetail(updateGroup, new List<string>(), defaultModel);
                proxy.UpdateServerGroupAndPolicies(detail);
            }
            else
            {
                proxy.UpdateGroup(updateGroup, resetPortFlg);
            }

            // Virtual networks are set after the group is saved, using the group object; an empty
            // array clears them.
            if (vmUpdateFlg)
            {
                ZenvoNor.Tools.Util.Utility.SetVirtualNetwork(group, virtualPortArray, true);
            }
            else if (vnetDelete)
            {
                ZenvoNor.Tools.Util.Utility.SetVirtualNetwork(group, new string[0], true);
            }

            #region Set HostProfile
            // The host profile is built from the password, domain and DNS options. Pieces left
            // null, such as organized and firstLogonCommands, are passed on as null.
            ElementType elementType = ElementType.ServerGroup;

            OsCustomSetting osCustomSetting = null;
            OsCustomDefinition osCustomDefinition = null;
            OrganizedDefinition organized = null;
            List<NetworkCustomDefinition> networks = null;
            List<FirstLogonCommand> firstLogonCommands = null;

            //*  Set of Password of Host Profile
            if (!string.IsNullOrEmpty(password))
            {
                // -p sets the group-sourced default password and marks AccountPassword as changed.
                if (osCustomSetting == null)
                {
                    osCustomSetting = new OsCustomSetting();
                }
                osCustomSetting.Source = ProfileSource.Group;
                osCustomSetting.OperatingSystemType = updateGroup.OperatingSystemType;
                osCustomSetting.NamedFlag = false;
                osCustomSetting.Name = null;
                osCustomSetting.DefaultPassword = this.password;
                this.updatePasswords["AccountPassword"] = true;
            }

            //*  Domain Setting
            if (!string.IsNullOrEmpty(this.domainSuffixName))
            {
                if (osCustomSetting == null)
                {
                    osCustomSetting = new OsCustomSetting();
                }
                if (osCustomDefinition == null)
                {
                    osCustomDefinition = new OsCustomDefinition();
                }

                // The account and domain field depend on the group's OS. Linux, LinuxIpf and Hpux
                // get root and DomainSuffix, and the domain account and password are not used. The
                // Windows types get Administrator, NetworkName, and the optional account and
                // password. Any other OS throws, after the group has already been saved.
                osCustomSetting.Source = ProfileSource.Group;
                osCustomDefinition.Source = ProfileSource.Group;
                osCustomSetting.OperatingSystemType = updateGroup.OperatingSystemType;
                osCustomSetting.NamedFlag = false;
                osCustomSetting.Name = null;

                //* Make a switch in a command according to OS
                if ((updateGroup.OperatingSystemType == OperatingSystemType.Linux) ||
                    (updateGroup.OperatingSystemType == OperatingSystemType.LinuxIpf) ||
                    (updateGroup.OperatingSystemType == OperatingSystemType.Hpux))
                {
                    osCustomSetting.DefaultAccount = "root";

                    //* Set domain
                    osCustomDefinition.DomainType = DomainType.Domain;
                    osCustomDefinition.DomainSuffix = this.domainSuffixName;

                }
                else if ((updateGroup.OperatingSystemType == OperatingSystemType.WindowsClient) ||
                    (updateGroup.OperatingSystemType == OperatingSystemType.WindowsServer) ||
                    (updateGroup.OperatingSystemType == OperatingSystemType.WindowsIpf))
                {
                    osCustomSetting.DefaultAccount = "Administrator";

                    //* Set domain
                    osCustomDefinition.DomainType = DomainType.Domain;
                    osCustomDefinition.NetworkName = this.domainSuffixName;
                    if (!string.IsNullOrEmpty(this.domainAccount))
                    {
                        osCustomDefinition.DomainAccount = this.domainAccount;
                    }

                    //*  Check the password flag value
                    if (!string.IsNullOrEmpty(this.domainPassword))
                    {
                        osCustomDefinition.DomainPassword = this.domainPassword;
                        this.updatePasswords["DomainPassword"] = true;
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "OperatingSystemType", updateGroup.OperatingSystemType));
                }
            }

            //*  DNS parameter
            if (dnsSetting)
            {
                // DNS is written as a group-sourced definition for NIC 1. How many addresses are
                // used depends on the OS: up to three for Linux and LinuxIpf, only the primary for
                // Hpux, primary and secondary for the Windows types. Any other OS throws.
                networks = new List<NetworkCustomDefinition>();
                NetworkCustomDefinition network = new NetworkCustomDefinition();
                network.NicNumber = 1;
                network.Source = ProfileSource.Group;
                //* IP address type setting
                network.NameServerType = NameServerType.Dns;

                //* Make a switch in a command according to OS
                if (updateGroup.OperatingSystemType == OperatingSystemType.Linux ||
                    updateGroup.OperatingSystemType == OperatingSystemType.LinuxIpf)
                {
                    if (null != this.primaryIpAddress)
                    {
                        network.PrimaryIpAddress = this.primaryIpAddress;
                    }
                    if (null != this.secondaryIpAddress)
                    {
                        network.SecondaryIpAddress = this.secondaryIpAddress;
                    }
                    if (null != this.tertiaryIpAddress)
                    {
                        network.TertiaryIpAddress = this.tertiaryIpAddress;
                    }
                }
                else if (updateGroup.OperatingSystemType == OperatingSystemType.Hpux)
                {
                    if (null != this.primaryIpAddress)
                    {
                        network.PrimaryIpAddress = this.primaryIpAddress;
                    }
                }
                else if (updateGroup.OperatingSystemType == OperatingSystemType.WindowsClient ||
                        updateGroup.OperatingSystemType == OperatingSystemType.WindowsServer ||
                        updateGroup.OperatingSystemType == OperatingSystemType.WindowsIpf)
                {
                    if (null != this.primaryIpAddress)
                    {
                        network.PrimaryIpAddress = this.primaryIpAddress;
                    }
                    if (null != this.secondaryIpAddress)
                    {
                        network.SecondaryIpAddress = this.secondaryIpAddress;
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "OperatingSystemType", updateGroup.OperatingSystemType));
                }
                networks.Add(network);
            }

            //* Setting of information

            //*  Target Hostprofile settings 
            if (!string.IsNullOrEmpty(password) || !string.IsNullOrEmpty(domainSuffixName) || dnsSetting)
            {
                // Runs only when -p, -domain or -dns supplied data. The final true and
                // updatePasswords go to SetHostProfile together with the pieces built above.
                ZenvoNor.Tools.Util.Utility.SetHostProfile(elementType, updateGroup.Identifier, osCustomSetting, osCustomDefinition, organized, networks, firstLogonCommands, this.updatePasswords, true);
            }
            #endregion

            // -balancelevel follows the same type rule and choice of target as -optimized, and
            // sends none or inherit as an empty value. It runs last, after the group update.
            if (balanceLevel != null)
            {
                if (type != ServerGroupType.VM && type != ServerGroupType.VMServer && type != ServerGroupType.Category)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "MachineType", type));
                }

                //* check defaultModel group
                ServerGroup proGroup = defaultModel != null && defaultModel.Type == ServerGroupType.VMServer ? defaultModel : updateGroup;

                Dictionary<string, string> balanceLevelDic = new Dictionary<string, string>();
                balanceLevelDic["BalanceLevel"] = balanceLevel == "none" || balanceLevel == "inherit" ? string.Empty : balanceLevel;
                proxy.SetOptimizedPlacement(proGroup.Identifier, balanceLevelDic);
            }

            Logger.CompleteMessage();
            // Failures are raised as exceptions, so a normal finish returns null.
            return null;
        }

        /// <summary>
        /// Output of Rear Parameter is overall
        /// </summary>
        protected override void ParameterLogging()
        {
            // The log line starts with CommandParams, then each option name followed by its
            // values. For -domain, the third value (the password) becomes **** when present, and
            // all of -p's values are replaced by a single ****.
            List<string> list = new List<string>();
            list.Add(string.Join(" ", this.CommandParams));
            foreach (var option in this.OptionParamTable)
            {
                list.Add(option.Key);
                if (string.Equals(option.Key, "-domain") && option.Value.Length >= 3)
                {
                    // The values are copied so the mask does not change OptionParamTable itself.
                    string[] args = new string[option.Value.Length];
                    option.Value.CopyTo(args, 0);
                    args[2] = "****";
                    list.Add(string.Join(" ", args));
                }
                else if (string.Equals(option.Key, "-p"))
                {
                    list.Add("****");
                }
                else
                {
                    list.Add(string.Join(" ", option.Value));
                }
            }
            Logger.DebugLogging(string.Format("Command Args = [{0}]", string.Join(" ", list.ToArray())));
        }

        /// <summary>
        /// Set error message to ParameterCheckErrorString property.
        /// </summary>
        /// <param name="format">Format of error message.</param>
        /// <param name="messageParameter">Arguments of format.</param>
        private void SetMessage(string format, params object[] messageParameter)
        {
            // Shared formatter for parse errors, using the current culture like the direct
            // assignments elsewhere.
            this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, format, messageParameter);
        }

        /// <summary>
        /// Get vm or vmserver machine type
        /// </summary>
        /// <param name="proxy">UniversalConnector instance</param>
        /// <returns>machine type</returns>
        private ServerGroupType GetMachienType(UniversalConnectorServerClient proxy)
        {
            // For a General group, the foreach returns the type of the first subgroup enumerated.
            // With no subgroups it falls through to Unknown, which Invoke rejects.
            if (group.Type == ServerGroupType.General)
            {
                foreach (ServerGroup subGroup in proxy.EnumerateSubgroup(group.Identifier))
                {
                    return subGroup.Type;
                }
            }
            else
            {
                return group.Type;
            }

            return ServerGroupType.Unknown;
        }

        /// <summary>
        /// Get ExtendedParameter from defaultModel or updateGroup
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="defaultModel">defaultModel</param>
        /// <param name="updateGroup">updateGroup</param>
        /// <returns>value of key</returns>
        private string GetExtendedParameter(string key, ServerGroup defaultModel, ServerGroup updateGroup)
        {
            // The default model's extended parameters take precedence; the group's own are read
            // only when there is no default model.
            if (defaultModel != null)
            {
                return defaultModel.ExtendedParameters[key];
            }
            else
            {
                return updateGroup.ExtendedParameters[key];
            }
        }

        /// <summary>
        /// Get ServerGroupPolicyDetail
        /// </summary>
        /// <param name="updateGroup">target group</param>
        /// <param name="policyNameList">policyNameList</param>
        /// <param name="defaultModel">defaultModel</param>
        /// <returns>ServerGroupPolicyDetail</returns>
        private ServerGroupPolicyDetail GetServerGroupPolicyDetail(ServerGroup updateGroup, List<string> policyNameList, ServerGroup defaultModel)
        {
            // Bundles the group and policy names for UpdateServerGroupAndPolicies, and Invoke
            // passes an empty list to clear policies. DefaultModelType is left unset when there is
            // no default model.
            ServerGroupPolicyDetail detail = new ServerGroupPolicyDetail();
            detail.ServerGroup = updateGroup;
            detail.PolicyNameList = policyNameList.ToArray();
            if (defaultModel != null)
            {
                detail.DefaultModelType = defaultModel.Type;
            }
            return detail;
        }
    }
}
