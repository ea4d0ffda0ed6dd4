/*
 * Resolves the profile names given to the monitoring profile delete command to server identifiers
 * and deletes them all in one call. ParseParams matches the names against the server's profile
 * list, ignoring case. It collects ids for the names it finds and remembers the others, and fails
 * only when none are found. Invoke reports the skipped names, asks for confirmation when -i is
 * set, and then passes every collected id to DeleteMonitoringProfile.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Tools.Util;
using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Profile
{
    [Command("monpf delete", Alias = "monitoringprofile delete")]
    [CommandAttribute("monitoringprofile delete", Help = "COMMANDMonitoringProfileDelete", Description = "TargetMonitoringProfileDelete")]
    [CommandConstants(MinParamNumber = 1, Options = new string[] { "-i" })]
    class MonitoringProfileDelete : CommandBase
    {
        // Names not found on the server are reported in Invoke rather than treated as errors.
        private List<string> notFoundNameList = new List<string>();
        private List<Guid> idList = new List<Guid>();
        // This is set by the value-less -i flag and makes Invoke ask before deleting.
        private bool confirm;

        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // -i is a flag, so giving it any value is a format error.
            if (this.OptionParamTable.ContainsKey("-i") && this.OptionParamTable["-i"].Length > 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "-i", string.Join(", ", this.OptionParamTable["-i"]));
                return false;
            }

            if (this.OptionParamTable.ContainsKey("-i"))
            {
                confirm = true;
            }

            if (this.CommandParams.Length <= 0)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "ProfileName");
                return false;
            }

            Dictionary<string, MonitoringProfile> profileDic = new Dictionary<string, MonitoringProfile>();
            foreach (var monitoringProfile in Context.Instance.Proxy.EnumerateReferenceMonitoringProfile())
            {
                // Keys are lowercased so the lookup below ignores case.
                profileDic.Add(monitoringProfile.Name.ToLower(), monitoringProfile);
            }

            foreach (var profileName in this.CommandParams)
            {
                if (profileDic.ContainsKey(profileName.ToLower()))
                {
                    this.idList.Add(profileDic[profileName.ToLower()].Identifier);
                    continue;
                }
                this.notFoundNameList.Add(profileName);
            }

            // This fails only when no name matched; a partial match goes ahead with the names that
            // were found.
            if (idList.Count <= 0)
            {
                ParameterCheckErrorString = Resource.NoDeleteAllMonitoringProfile;
                return false;
            }


            Logger.CompleteMessage();
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            UniversalConnectorServerClient client = Context.Instance.Proxy;

            if (this.notFoundNameList.Count > 0)
            {
                Console.WriteLine(string.Format(CultureInfo.CurrentCulture, Resource.NoDeleteMonitoringProfileSkip, string.Join(", ", this.notFoundNameList.ToArray())));
            }

            if (this.confirm)
            {
                Console.WriteLine(Resource.Confirmation);
                string yn = Console.ReadLine();
                // Any answer other than y or Y cancels without deleting anything.
                if (!yn.Equals("y",StringComparison.CurrentCultureIgnoreCase))
                {
                    Console.WriteLine(Resource.Break);
                    Logger.CompleteMessage();
                    return null;
                }
                Console.WriteLine(Resource.Continue);
            }

            // All the profiles that were found are deleted in a single call.
            client.DeleteMonitoringProfile(this.idList.ToArray());

            Logger.CompleteMessage();
            return null;
        }
    }
}
