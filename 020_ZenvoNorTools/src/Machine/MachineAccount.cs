/*
 * Implements the commands that create and delete a machine's account for out-of-band (OOB) or
 * in-band (IB) connection. For each command, ParseParams checks and stores the options in private
 * fields, and Invoke then resolves the machine by UUID or name and calls the proxy. Creation
 * builds a MachineAccount from the user, password and IP address. When -mon is given, it also
 * looks up the machine's IPMI protocol and sends that protocol with its monitoring flag changed.
 * Deletion removes every account of the requested connection type on the machine in one request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.Machine
{
	[Command("create machineaccount", Alias = "machine-account create")]
    [Command("machine-account create", Help = "COMMANDCreateMachineAccount", Description = "TargetCreateMachineAccount")]
    [ConcealLog(Options = new string[] { "-p" })]
    [CommandConstants(MinParamNumber = 6, MaxParamNumber = 16, Options = new string[] { "-uuid", "-machine", "-type", "-ip", "-u", "-p", "-overwrite", "-force", "-range", "-mon" })]
    class CreateMachineAccount : CommandBase
    {
        private string searchKey;
        private bool isOverwrite;
        private bool isForce;
        private bool isUuid;
        private string password;
        private IPAddress ipAddress;
        private ConnectType connectType;
        private TargetRange targetRange;
        private bool? monitoringEnable;

        // Every field is reset first, so values from an earlier parse on the same instance cannot
        // leak into this one.
        protected override bool ParseParams(string[] args)
        {
            searchKey = "";
            isOverwrite = false;
            isForce = false;
            isUuid = false;
            password = "";
            ipAddress = null;
            connectType = ConnectType.OOB;
            targetRange = TargetRange.DefaultRange;
            monitoringEnable = null;

            // Only options are accepted; any positional word is reported as unknown.
            if (CommandParams.Length > 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", CommandParams[0]);
                return false;
            }

            // -uuid and -machine each identify the machine, so exactly one of them must be given.
            if (OptionParamTable.ContainsKey("-uuid") && OptionParamTable.ContainsKey("-machine"))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-machine", "-uuid");
                return false;
            }

            if (OptionParamTable.ContainsKey("-uuid"))
            {
                if (OptionParamTable["-uuid"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-uuid");
                    return false;
                }
                searchKey = OptionParamTable["-uuid"][0];
                // The UUID format is checked here. isUuid then tells SearchMachine in Invoke to
                // treat searchKey as an id rather than a name.
                if (!Utility.IsUUID(searchKey))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-uuid", searchKey);
                    return false;
                }
                isUuid = true;
            }
            else if (OptionParamTable.ContainsKey("-machine"))
            {
                if (OptionParamTable["-machine"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-machine");
                    return false;
                }
                searchKey = OptionParamTable["-machine"][0];
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-uuid or -machine");
                return false;
            }

            // -u is required with exactly one value. It is not copied to a field; Invoke reads
            // OptionParamTable["-u"][0] directly.
            if (OptionParamTable.ContainsKey("-u"))
            {
                if (OptionParamTable["-u"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-u");
                    return false;
                }
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-u");
                return false;
            }

            // -p is optional; without it the password stays the empty string set above.
            if (OptionParamTable.ContainsKey("-p"))
            {
                if (OptionParamTable["-p"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-p");
                    return false;
                }
                password = OptionParamTable["-p"][0];
            }
            if (OptionParamTable.ContainsKey("-type"))
            {
                if (OptionParamTable["-type"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-type");
                    return false;
                }
                // The match ignores case, so "OOB" and "Ib" are accepted. connectType must be set
                // here, before the -ip and -mon checks below, because both depend on it.
                switch (OptionParamTable["-type"][0].ToLower()) 
                {
                    case "oob": 
                        connectType = ConnectType.OOB;
                        break;
                    case "ib":
                        connectType = ConnectType.IB;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-type", OptionParamTable["-type"][0]);
                        return false;
                }
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-type");
                return false;
            }

            // This is a flag and takes no value, so "-overwrite yes" is rejected.
            if (OptionParamTable.ContainsKey("-overwrite"))
            {
                if (OptionParamTable["-overwrite"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-overwrite");
                    return false;
                }
                isOverwrite = true;
            }

            if (OptionParamTable.ContainsKey("-force"))
            {
                if (OptionParamTable["-force"].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-force");
                    return false;
                }
                isForce = true;
            }

            // The IP address is tied to the connection type. OOB requires one value that
            // IPAddress.TryParse accepts, while IB forbids -ip entirely.
            if (OptionParamTable.ContainsKey("-ip"))
            {
                if (OptionParamTable["-ip"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-ip");
                    return false;
                }

                if (connectType == ConnectType.IB)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-ip", "ib");
                    return false;
                }
                
                if (!IPAddress.TryParse(OptionParamTable["-ip"][0], out ipAddress))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, IP_Address, OptionParamTable["-ip"][0]);
                    return false;
                }
            }
            else
            {
                if (connectType == ConnectType.OOB)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-ip");
                    return false;
                }
            }

            // Only "none" and "default" are accepted; without -range the DefaultRange set above is
            // used.
            if (OptionParamTable.ContainsKey("-range"))
            {
                if (OptionParamTable["-range"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-range");
                    return false;
                }
                switch (OptionParamTable["-range"][0].ToLower())
                {
                    case "none":
                        targetRange = TargetRange.None;
                        break;
                    case "default":
                        targetRange = TargetRange.DefaultRange;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-range", OptionParamTable["-range"][0]);
                        return false;
                }
            }

            // -mon is allowed only for OOB and cannot be combined with -range, because Invoke
            // replaces the range with TargetRange.Instracted whenever monitoring is given.
            if (OptionParamTable.ContainsKey("-mon"))
            {
                if (connectType == ConnectType.IB)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-mon", "ib");
                    return false;
                }
                if (OptionParamTable.ContainsKey("-range"))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-mon", "-range");
                    return false;
                }
                // A present option with no value, or an empty first value, is an option error.
                // Extra values are reported by naming the second one.
                if (OptionParamTable["-mon"].Length == 0 || string.IsNullOrEmpty(OptionParamTable["-mon"][0]))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, "-mon");
                    return false;
                }
                if (OptionParamTable["-mon"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-mon", OptionParamTable["-mon"][1]);
                    return false;
                }
                // Only "on" and "off" are accepted, ignoring case; the nullable field stays null
                // when -mon is absent, which Invoke uses to skip the protocol lookup.
                if (OptionParamTable["-mon"][0].ToLower().Equals("on"))
                {
                    monitoringEnable = true;
                }
                else if(OptionParamTable["-mon"][0].ToLower().Equals("off"))
                {
                    monitoringEnable = false;
                }
                else
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-mon", OptionParamTable["-mon"][0]);
                    return false;
                }
            }
            return true;
        }

        protected override string Invoke()
        {
            // The machine is resolved from the name or UUID stored by ParseParams.
            Guid machine= Utility.SearchMachine(searchKey,DataAccess.ViewType.ResourceView, isUuid);

            MachineAccount account = new MachineAccount();
            account.Type = connectType;
            account.UserName = OptionParamTable["-u"][0];
            account.Password = password;
            // Hostname stays null for IB, where -ip is never allowed, and HostnameType is then
            // left unset.
            account.Hostname = (ipAddress != null)? ipAddress.ToString() : null;
            if (ipAddress != null)
            {
                if (ipAddress.AddressFamily.ToString() == AddressFamily.InterNetworkV6.ToString())
                {
                    account.HostnameType = HostnameType.IPv6;
                }
                else
                {
                    account.HostnameType = HostnameType.IPv4;
                }
            }
            account.Protocols = null;

            // Stays empty unless -mon is given, so normally an empty protocol array is sent.
            List<Protocol> protocol = new List<Protocol>();
            
            if (monitoringEnable != null)
            {
                // Monitoring forces this range, overriding the DefaultRange chosen during parsing;
                // this is why ParseParams forbids -mon together with -range.
                targetRange = TargetRange.Instracted;
                // The OOB protocols are always requested here, which matches ParseParams allowing
                // -mon only for OOB. The first key whose AccountProtocol is IPMI is taken.
                var protocolPairs = Context.Instance.Proxy.EnumerateTargetProtocolByAccount(machine, ConnectType.OOB);
                Protocol ipmiProtocol = null;
                foreach (var keyValue in protocolPairs)
                {
                    if (keyValue.Key.AccountProtocol == AccountProtocolType.IPMI)
                    {
                        ipmiProtocol = keyValue.Key;
                        break;
                    }
                }
                if (ipmiProtocol == null)
                {
                    // Without an IPMI protocol the monitoring setting cannot be applied, so the
                    // command fails before creating anything.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotCreate, searchKey, connectType));
                }
                // The cast is safe because this branch runs only when monitoringEnable has a
                // value.
                ipmiProtocol.MonitoringEnable = (bool)monitoringEnable;
                protocol.Add(ipmiProtocol);

            }

            // isForce and isOverwrite are passed through as given, and the proxy's returned string
            // is the command's result.
            return Context.Instance.Proxy.CreateMachineAccount(machine, account, targetRange, protocol.ToArray(), isForce, isOverwrite);
        }
    }

    [Command("delete machineaccount", Alias = "machine-account delete")]
    [Command("machine-account delete", Help = "COMMANDDeleteMachineAccount", Description = "TargetDeleteMachineAccount")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 4, Options = new string[] { "-uuid", "-machine", "-type"})]
    class DeleteMachineAccount : CommandBase
    {
        private string searchKey;
        private ConnectType connectType;
        private bool isUuid;

        // Uses the same machine selection rules as creation, but the only other option is the
        // required -type.
        protected override bool ParseParams(string[] args)
        {
            searchKey = "";
            isUuid = false;

            // Positional words are not accepted here either.
            if (CommandParams.Length > 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", CommandParams[0]);
                return false;
            }

            if (OptionParamTable.ContainsKey("-uuid") && OptionParamTable.ContainsKey("-machine"))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "-machine", "-uuid");
                return false;
            }

            if (OptionParamTable.ContainsKey("-uuid"))
            {
                if (OptionParamTable["-uuid"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-uuid");
                    return false;
                }
                searchKey = OptionParamTable["-uuid"][0];
                if (!Utility.IsUUID(searchKey))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-uuid", searchKey);
                    return false;
                }
                isUuid = true;
            }
            else if (OptionParamTable.ContainsKey("-machine"))
            {
                if (OptionParamTable["-machine"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-machine");
                    return false;
                }
                searchKey = OptionParamTable["-machine"][0];
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-uuid or -machine");
                return false;
            }

            if (OptionParamTable.ContainsKey("-type"))
            {
                if (OptionParamTable["-type"].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-type");
                    return false;
                }
                // oob or ib, ignoring case; any other value fails parsing.
                switch (OptionParamTable["-type"][0].ToLower())
                {
                    case "oob":
                        connectType = ConnectType.OOB;
                        break;
                    case "ib":
                        connectType = ConnectType.IB;
                        break;
                    default:
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", "-type");
                        return false;

                }
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-type");
                return false;
            }

            return true;
        }


        protected override string Invoke()
        {

            Guid machine = Utility.SearchMachine(searchKey,DataAccess.ViewType.ResourceView, isUuid);
            // All of the machine's accounts are fetched and filtered on the client to the
            // requested connection type.
            MachineAccount[] accounts = Context.Instance.Proxy.EnumerateMachineAccountByParentId(machine).Where(a => a.Type == connectType).ToArray();
            // No account of that type means an error instead of an empty delete request.
            if (accounts.Length == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, connectType, "-type"));
            }

            // Every matching account id goes into one spec together with the machine id, so all
            // accounts of that type are deleted in a single proxy call.
            var spec = new DeleteMachineAccountSpec()
            {
                MachineAccountIds = accounts.Select(a => a.Identifier).ToArray(),
                MachineId = machine
            };
            return Context.Instance.Proxy.DeleteMachineAccountEx(spec);
        }
    }
}
