using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Conversion;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// One command of the command line. Run checks the token count against CommandConstants,
    /// splits the tokens into CommandParams and OptionParamTable, connects to the management
    /// server (unless UcConnection(Inhibit)), converts the CommandParameter parameters, logs the
    /// command line, then calls ParseParams, Invoke, the job wait and PostProcess.
    /// </summary>
    internal abstract class CommandBase
    {
        protected const string IP_Address = "IPAddress";
        protected const string SubNetMask = "SubnetMask";
        protected const string SubNetPrefixLength = "SubnetPrefixLength";
        protected const string DefaultGateway = "DefaultGateway";
        protected const int MAXPASSWDLENGTH = 128;
        protected const string MASTERVMPASSWD = "-mastervmpasswd";
        protected const string OPT_TAG = "-tag";
        protected const string OPT_NETWORK = "-network";
        protected const string OPT_ALL_DELETE = "-all";
        protected const string OPT_CONFIRM = "-i";
        protected const string OPT_NIC = "-nic";

        private const int DefaultPollingInterval = 3000;

        protected CommandBase()
        {
            this.Logger = new Logger();
            this.CommandParams = new OmissibleParams(new string[0]);
            this.OptionParamTable = new Dictionary<string, string[]>();
            this.OptionConversionParamTable = new Dictionary<string, object[]>();
            this.ParameterCheckErrorString = string.Empty;
        }

        /// <summary>The command words as typed.</summary>
        public string CommandWords { get; set; }

        protected Logger Logger { get; private set; }

        /// <summary>
        /// The parameters before the first option. CommandConstants counts the options with them,
        /// so a parameter may be omitted: one past the last given reads as empty.
        /// </summary>
        protected OmissibleParams CommandParams { get; private set; }

        /// <summary>Each option given, with the tokens that follow it (none for a switch).</summary>
        protected Dictionary<string, string[]> OptionParamTable { get; set; }

        /// <summary>CommandParams converted by the CommandParameter attributes.</summary>
        protected object[] CommandConversionParams { get; set; }

        /// <summary>Option values converted by the CommandParameter attributes.</summary>
        protected Dictionary<string, object[]> OptionConversionParamTable { get; set; }

        /// <summary>The message shown when ParseParams returns false.</summary>
        protected string ParameterCheckErrorString { get; set; }

        /// <summary>The message of the last ParseParams that returned false (the helpers that check for a command set it).</summary>
        internal string ParameterError
        {
            get { return this.ParameterCheckErrorString; }
            set { this.ParameterCheckErrorString = value; }
        }

        /// <summary>The job is waited for without output.</summary>
        protected bool SilentWait { get; set; }

        protected int PollingInterval
        {
            get
            {
                var constants = this.Constants;
                return (constants == null) ? 0 : constants.PollingInterval;
            }
        }

        private CommandConstantsAttribute Constants
        {
            get { return (CommandConstantsAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(CommandConstantsAttribute), false); }
        }

        /// <summary>
        /// Runs the command on the tokens after its words. Returns false when ParseParams
        /// rejects them (ParameterCheckErrorString holds why).
        /// </summary>
        public bool Run(string[] args)
        {
            var constants = this.Constants ?? new CommandConstantsAttribute();
            if (args.Length < constants.MinParamNumber
                || (constants.MaxParamNumber >= 0 && args.Length > constants.MaxParamNumber))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError));
            }
            this.SplitParameters(args, constants.Options ?? new string[0]);

            var connection = (UcConnectionAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(UcConnectionAttribute), false);
            if (connection == null || !connection.Inhibit)
            {
                Context.Instance.Connect();
            }
            this.MakeParameterConversionTable();
            this.ParameterLogging();

            if (!this.ParseParams(args))
            {
                return false;
            }
            string jobId = this.Invoke();
            if (!string.IsNullOrEmpty(jobId))
            {
                if (constants.PollingInterval > 0)
                {
                    this.WaitJob(jobId);
                }
                else if (!this.SilentWait)
                {
                    Console.WriteLine(jobId);
                }
            }
            this.PostProcess();
            return true;
        }

        /// <summary>Checks the parameters and keeps what Invoke needs.</summary>
        protected virtual bool ParseParams(string[] args)
        {
            return true;
        }

        /// <summary>Does the command's work; returns the management server's job id, or null.</summary>
        protected abstract string Invoke();

        /// <summary>Runs after Invoke and its job.</summary>
        protected virtual void PostProcess()
        {
        }

        /// <summary>
        /// Fills CommandConversionParams and OptionConversionParamTable through the conversions
        /// that the CommandParameter attributes name.
        /// </summary>
        protected virtual void MakeParameterConversionTable()
        {
            var conversions = (CommandParameterAttribute[])Attribute.GetCustomAttributes(this.GetType(), typeof(CommandParameterAttribute), false);
            var id = Guid.NewGuid();
            foreach (var parameter in conversions)
            {
                var type = typeof(IParameterConversion).Assembly.GetType(typeof(IParameterConversion).Namespace + "." + parameter.ParamType, true);
                var conversion = (IParameterConversion)Activator.CreateInstance(type);
                if (!string.IsNullOrEmpty(parameter.OptionName))
                {
                    string[] values;
                    if (this.OptionParamTable.TryGetValue(parameter.OptionName, out values))
                    {
                        this.OptionConversionParamTable[parameter.OptionName] = conversion.GetData(values, parameter.SubInformation, id);
                    }
                }
                else if (parameter.Location < this.CommandParams.Length)
                {
                    int length = (parameter.Length <= 0)
                        ? this.CommandParams.Length - parameter.Location
                        : Math.Min(parameter.Length, this.CommandParams.Length - parameter.Location);
                    this.CommandConversionParams = conversion.GetData(
                        this.CommandParams.Skip(parameter.Location).Take(length).ToArray(), parameter.SubInformation, id);
                }
            }
        }

        /// <summary>
        /// Writes the command line to the debug log, the values that ConcealLog names masked.
        /// </summary>
        protected virtual void ParameterLogging()
        {
            var conceal = (ConcealLogAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(ConcealLogAttribute), false);
            var concealOptions = (conceal == null || conceal.Options == null) ? new string[0] : conceal.Options;
            var concealLocations = (conceal == null || conceal.Locations == null) ? new int[0] : conceal.Locations;

            var list = new List<string>();
            for (int i = 0; i < this.CommandParams.Length; i++)
            {
                list.Add(concealLocations.Contains(i + 1) ? "****" : this.CommandParams[i]);
            }
            foreach (var option in this.OptionParamTable)
            {
                list.Add(option.Key);
                if (option.Value.Length > 0)
                {
                    list.Add(concealOptions.Contains(option.Key, StringComparer.OrdinalIgnoreCase) ? "****" : string.Join(" ", option.Value));
                }
            }
            Logger.DebugLogging(string.Format("Command Args = [{0}]", string.Join(" ", list.ToArray())));
        }

        /// <summary>
        /// Waits until the management server no longer lists the job, polling every
        /// PollingInterval ms; shows the job id unless SilentWait.
        /// </summary>
        protected void WaitJob(string jobId)
        {
            if (!this.SilentWait)
            {
                Console.WriteLine(jobId);
            }
            int interval = this.PollingInterval > 0 ? this.PollingInterval : DefaultPollingInterval;
            while (true)
            {
                var jobs = Context.Instance.Proxy.GetJobList(jobId);
                if (jobs == null || jobs.Values.All(list => list == null || list.Length == 0))
                {
                    break;
                }
                Thread.Sleep(interval);
            }
            Logger.DebugLogging("Job finished: " + jobId);
        }

        /// <summary>
        /// The host named by -host among the children of the group node; null (and
        /// ParameterCheckErrorString set) when there is none.
        /// </summary>
        protected TreeNodeItem GetHost(TreeNodeItem groupNode)
        {
            string hostName = (this.OptionParamTable.ContainsKey("-host") && this.OptionParamTable["-host"].Length > 0)
                ? this.OptionParamTable["-host"][0]
                : null;
            if (groupNode == null || string.IsNullOrEmpty(hostName))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-host");
                return null;
            }
            var host = Context.Instance.Proxy.EnumerateTreeNodeItemAll(ViewType.GroupView)
                .FirstOrDefault(item => item.ParentId == groupNode.Guid && item.Name == hostName);
            if (host == null)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-host", hostName);
            }
            return host;
        }

        /// <summary>
        /// The host named by -host in the group; null (and ParameterCheckErrorString set) when
        /// there is none.
        /// </summary>
        protected ZenvoNor.Model.ServerDefinition GetHost(ZenvoNor.Model.ServerGroup group)
        {
            string hostName = (this.OptionParamTable.ContainsKey("-host") && this.OptionParamTable["-host"].Length > 0)
                ? this.OptionParamTable["-host"][0]
                : null;
            if (group == null || string.IsNullOrEmpty(hostName))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-host");
                return null;
            }
            var host = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(group.Identifier)
                .FirstOrDefault(each => string.Equals(each.HostName, hostName, StringComparison.OrdinalIgnoreCase));
            if (host == null)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-host", hostName);
            }
            return host;
        }

        /// <summary>
        /// The password option takes exactly one value of 1 to MAXPASSWDLENGTH characters.
        /// </summary>
        protected bool CheckPassword(string[] values, string optionName)
        {
            if (values == null || values.Length != 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, optionName);
                return false;
            }
            if (values[0].Length == 0 || values[0].Length > MAXPASSWDLENGTH)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, optionName, values[0]);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The IP settings among CommandParams from index start: the address, then the subnet
        /// mask (IPv4) or the prefix length (IPv6), then the default gateway. The table holds
        /// what was given under IP_Address, SubNetMask or SubNetPrefixLength, DefaultGateway;
        /// false (and ParameterCheckErrorString set) when one of them is not of its form.
        /// </summary>
        protected bool TryGetIPAddressFromCommandParams(int start, out Dictionary<string, object> addresses)
        {
            addresses = new Dictionary<string, object>();
            if (this.CommandParams.Length <= start)
            {
                return true;
            }
            IPAddress address;
            if (!IPAddress.TryParse(this.CommandParams[start], out address))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, IP_Address, this.CommandParams[start]);
                return false;
            }
            addresses[IP_Address] = address;
            if (this.CommandParams.Length > start + 1)
            {
                string value = this.CommandParams[start + 1];
                if (address.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    int prefixLength;
                    if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out prefixLength))
                    {
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, SubNetPrefixLength, value);
                        return false;
                    }
                    addresses[SubNetPrefixLength] = prefixLength;
                }
                else
                {
                    IPAddress mask;
                    if (!IPAddress.TryParse(value, out mask))
                    {
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, SubNetMask, value);
                        return false;
                    }
                    addresses[SubNetMask] = mask;
                }
            }
            if (this.CommandParams.Length > start + 2)
            {
                IPAddress gateway;
                if (!IPAddress.TryParse(this.CommandParams[start + 2], out gateway))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, DefaultGateway, this.CommandParams[start + 2]);
                    return false;
                }
                addresses[DefaultGateway] = gateway;
            }
            return true;
        }

        /// <summary>
        /// The IP settings agree: a mask and gateway only with an address, all of one family; an
        /// IPv4 mask of leading ones, with the address neither the network nor the broadcast
        /// address and the gateway inside the subnet; an IPv6 prefix length of 1 to 128;
        /// monitoring only with an address. False (and ParameterCheckErrorString set) otherwise.
        /// </summary>
        protected bool IsValidIPAddress(IPAddress address, IPAddress mask, IPAddress gateway, bool monitor, int prefixLength)
        {
            if (address == null)
            {
                if (monitor)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-monitor", IP_Address);
                    return false;
                }
                return true;
            }
            if (gateway != null && gateway.AddressFamily != address.AddressFamily)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, DefaultGateway, gateway);
                return false;
            }
            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                if (prefixLength < 1 || prefixLength > 128)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, SubNetPrefixLength, prefixLength);
                    return false;
                }
                return true;
            }
            if (mask == null)
            {
                return true;
            }
            uint maskBits = Utility.ToUInt32(mask);
            if (mask.AddressFamily != AddressFamily.InterNetwork || maskBits == 0 || (~maskBits & (~maskBits + 1)) != 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, SubNetMask, mask);
                return false;
            }
            uint addressBits = Utility.ToUInt32(address);
            if (maskBits != uint.MaxValue && ((addressBits & ~maskBits) == 0 || (addressBits | maskBits) == uint.MaxValue))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, IP_Address, address);
                return false;
            }
            if (gateway != null && (Utility.ToUInt32(gateway) & maskBits) != (addressBits & maskBits))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, DefaultGateway, gateway);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A path that the shell split at its spaces, joined again; empty (and
        /// ParameterCheckErrorString set) when no part is given.
        /// </summary>
        protected string GetPathIncludeSpace(string[] values)
        {
            if (values == null || values.Length == 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return string.Empty;
            }
            return string.Join(" ", values);
        }

        /// <summary>
        /// CommandParams up to the first declared option (case-insensitive); each option takes
        /// the tokens up to the next one. A token of '-' and a letter that no option declares
        /// starts an option too, so the command can report it.
        /// </summary>
        private void SplitParameters(string[] args, string[] options)
        {
            var commandParams = new List<string>();
            string current = null;
            var values = new List<string>();
            foreach (string token in args)
            {
                string option = options.FirstOrDefault(o => string.Equals(o, token, StringComparison.OrdinalIgnoreCase));
                if (option == null && options.Length > 0 && token.Length > 1 && token[0] == '-' && char.IsLetter(token[1]))
                {
                    option = token;
                }
                if (option != null)
                {
                    if (current != null)
                    {
                        this.OptionParamTable[current] = values.ToArray();
                    }
                    if (this.OptionParamTable.ContainsKey(option) || option == current)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, option, token));
                    }
                    current = option;
                    values = new List<string>();
                }
                else if (current != null)
                {
                    values.Add(token);
                }
                else
                {
                    commandParams.Add(token);
                }
            }
            if (current != null)
            {
                this.OptionParamTable[current] = values.ToArray();
            }
            this.CommandParams = new OmissibleParams(commandParams.ToArray());
        }

        /// <summary>The parameters as given; an index past the last reads as empty.</summary>
        protected sealed class OmissibleParams : IEnumerable<string>
        {
            private readonly string[] values;

            public OmissibleParams(string[] values)
            {
                this.values = values;
            }

            public int Length
            {
                get { return this.values.Length; }
            }

            public string this[int index]
            {
                get { return index < this.values.Length ? this.values[index] : string.Empty; }
            }

            public IEnumerator<string> GetEnumerator()
            {
                return ((IEnumerable<string>)this.values).GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.values.GetEnumerator();
            }

            public static implicit operator string[](OmissibleParams parameters)
            {
                return (string[])parameters.values.Clone();
            }
        }
    }
}
