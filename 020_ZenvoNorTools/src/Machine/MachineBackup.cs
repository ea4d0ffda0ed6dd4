/*
 * Starts a backup of one or more named hosts in a server group and returns the proxy's result
 * text. ParseParams checks the group path, the required -host list and the optional -concurrent,
 * -interval and -description values, keeping the two numbers in fields. Invoke reads the group
 * node from CommandConversionParams and maps each host name to a machine id through the group's
 * host details. It reports every unmatched name in a single error. It then calls one of two proxy
 * backup methods, depending on whether a description was given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Machine
{
    [Command("machine backup", Help= "COMMANDMachineBackup", Description= "TargetMachineBackup")]
    [CommandParameter(Location = 0, Length = 1, ParamType = "Path", SubInformation = new string[] {"operation"})]
    [CommandConstants(MinParamNumber = 3,Options = new string[] {"-host","-concurrent","-interval","-description"})]
    class MachineBackup : CommandBase
    {
        // Backup concurrency; stays 1 when -concurrent is not given, and otherwise is 1 to 100.
        private int multiplicity = 1;
        // Interval value taken from -interval; stays 0 when the option is absent, and otherwise is
        // 0 to 99999.
        private int runningInterval;

        protected override bool ParseParams(string[] args)
        {
            // Exactly one positional argument, the group path, is required.
            if (CommandParams.Length <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "Path");
                return false;
            }
            if(!OptionParamTable.ContainsKey("-host"))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-host");
                return false;
            }
            // -host may list several names but at least one is required.
            if(0 >= OptionParamTable["-host"].Length)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-host",  "HostName" );
                return false;
            }
            if (OptionParamTable.ContainsKey("-concurrent"))
            {
                if(0 >= OptionParamTable["-concurrent"].Length)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-concurrent", "Value");
                    return false;
                }
                if(1 < OptionParamTable["-concurrent"].Length)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-concurrent");
                    return false;
                }
                // TryParse writes 0 to the field on failure, but the method then returns false at
                // once. For example "0" parses but fails the range check, while "100" passes.
                if( !int.TryParse(OptionParamTable["-concurrent"][0],out multiplicity))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-concurrent",OptionParamTable["-concurrent"][0]);
                    return false;
                }
                if (multiplicity < 1 || multiplicity > 100)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-concurrent", OptionParamTable["-concurrent"][0]);
                    return false;
                }
            }
            if (OptionParamTable.ContainsKey("-interval"))
            {
                if(0 >= OptionParamTable["-interval"].Length)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-interval", "Value");
                    return false;
                }
                if(1 < OptionParamTable["-interval"].Length)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, "-interval");
                    return false;
                }
                if( !int.TryParse(OptionParamTable["-interval"][0],out runningInterval))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-interval",OptionParamTable["-interval"][0]);
                    return false;
                }
                // The bounds include both ends, so "0" and "99999" pass and "-1" or "100000" fail.
                if (runningInterval < 0 || runningInterval > 99999)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "-interval", OptionParamTable["-interval"][0]);
                    return false;
                }
            }
            // At most one description of up to 255 characters is accepted. Whether it may be used
            // with several hosts is checked later in Invoke, once the hosts are resolved.
            if (OptionParamTable.ContainsKey("-description"))
            {
                if (OptionParamTable["-description"].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, "-description", "Value");
                    return false;
                }
                if (OptionParamTable["-description"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyOptions, "-description");
                    return false;
                }
                if (OptionParamTable["-description"][0].Length > 255) 
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TooManyCharacters, "-description");
                    return false;
                }
            }

            return true;
        }

        protected override string Invoke()
        {
            // The path argument has already been converted into a tree node. A null node or one
            // with an empty Guid means the path was not found.
            TreeNodeItem param1 = (TreeNodeItem)CommandConversionParams[0];
            if (param1 == null || param1.Guid == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", CommandParams[0]));
            }
            // Only a group of type General can be backed up; other group types are rejected as
            // invalid values.
            if (param1.GroupType != ServerGroupType.General)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Path", CommandParams[0]));
            }
             Dictionary<String ,Guid> targetMachineTable = new Dictionary<string, Guid>();

            // The host details of the group are fetched once and searched for every requested
            // name.
            var hostTable = Context.Instance.Proxy.EnumerateHostDetailByGroupId(param1.Guid);

            List<string> notFoundHostlist = new List<string>();
            foreach (string hostname in OptionParamTable["-host"])
            {
                foreach (var item in hostTable)
                {
                    // Names are compared in lower case, and only entries that are in use and have
                    // a machine id count. The first such entry wins, so "WEB01" on the command
                    // line matches a host stored as "web01".
                    if (item.Key.HostName.ToLower() == hostname.ToLower() && item.Key.UsedFlag && item.Key.MachineId != Guid.Empty)
                    {
                        targetMachineTable.Add(hostname.ToLower(), item.Key.MachineId);
                        break;
                    }
                }
                // A name with no usable entry is collected instead of failing at once, so one
                // error can list every missing host.
                if (!targetMachineTable.ContainsKey(hostname.ToLower()))
                {
                    notFoundHostlist.Add(hostname);
                }
            }
            if (notFoundHostlist.Count > 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound4, string.Join(", ", notFoundHostlist.ToArray())));
            }

            // Only the machine ids are sent to the proxy; the lower-cased names used as keys are
            // dropped here.
            List<Guid> backupTargets = new List<Guid>();
            foreach (var item in targetMachineTable)
            {
                backupTargets.Add(item.Value);
            }

            // The option names are fixed keys that carry the parsed concurrency and interval to
            // the proxy.
            Dictionary<String, System.Int32> backupOption = new Dictionary<string, int>();
            backupOption["Multiplicity"] = multiplicity;
            backupOption["RunningInterval"] = runningInterval;

            // A description is allowed only when exactly one machine is backed up; two or more
            // resolved hosts with -description are rejected.
            if (OptionParamTable.ContainsKey("-description") && backupTargets.Count > 1)
            {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TooManyMachinesOnBackupRestore, "-description"));
            }

            Dictionary<String, String> description = new Dictionary<string, string>();
            if (OptionParamTable.ContainsKey("-description"))
            {
                // ParseParams allows only one value, so this loop stores that single description
                // under the key "BackupDecsription".
                foreach (string dsc in OptionParamTable["-description"])
                {
                    description["BackupDecsription"] = dsc;
                } 
            }
            
            // Without -description the dictionary is empty and the plain backup call is used;
            // otherwise the call that also takes the description.
            if ( description.Count == 0)
            {
                return Context.Instance.Proxy.BackupMachine(backupTargets.ToArray(), backupOption);
            }
            else
            {
                return Context.Instance.Proxy.BackupMachineWithDescription(backupTargets.ToArray(), backupOption, description);
            }
        }
    }
}
