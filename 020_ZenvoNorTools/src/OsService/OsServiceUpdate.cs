/*
 * Sets the wait-for-startup flag of one OS service on a machine. It reuses OsServiceShow's option
 * parsing and machine lookup, and adds a required service name and the -waitforstartup option. It
 * then finds the service among the machine's settings and writes the changed setting back through
 * the proxy.
 */
using System;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.OsService
{
    [CommandConstants(MinParamNumber = 5, MaxParamNumber = 5, Options = new string[] { "-name", "-uuid", KeyWaitForStartup })]
    [Command("osservice update", Help = "COMMANDUpdateOsService", Description = "TargetUpdateOsService")]
    [Command("osserviceupdate", Alias = "osservice update")]
    [Command("update osservice", Alias = "osservice update")]
    class OsServiceUpdate : OsServiceShow
    {
        private const string KeyWaitForStartup = "-waitforstartup";
        private string ServiceName;
        // Stays false when -waitforstartup is omitted, so an update without the option writes
        // false.
        private bool WaitForStartup;

        protected override bool ParseParams(string[] args)
        {
            if (this.CommandParams.Length != 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            ServiceName = CommandParams[0];
            
            if (!this.ParseCommonParams())
            {
                return false;
            }

            if (this.OptionParamTable.ContainsKey(KeyWaitForStartup))
            {
                if (this.OptionParamTable[KeyWaitForStartup].Length == 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, KeyWaitForStartup);
                    return false;
                }
                if (this.OptionParamTable[KeyWaitForStartup].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, KeyWaitForStartup);
                    return false;
                }

                // Boolean.TryParse accepts true or false in any letter case; anything else, such
                // as yes or 1, is a format error.
                if (Boolean.TryParse(OptionParamTable[KeyWaitForStartup][0], out WaitForStartup) == false)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, KeyWaitForStartup, this.OptionParamTable[KeyWaitForStartup][0]);
                    return false;
                }
            }
            return true;
        }

        protected override string Invoke()
        {
			var machine = this.GetTargetMachine();

            // A service matches when its Name or DisplayName equals the argument exactly, using
            // case-sensitive ordinal comparison.
            var serviceSettings = 
				Context.Instance.Proxy.EnumerateOsServiceSettingByMachineId(machine.Identifier)
					.Where(s=> s.Name == ServiceName || s.DisplayName == ServiceName)
					.ToArray();

            // No match and several matches are both reported as not found, so an ambiguous name
            // never updates an arbitrary service.
            if (serviceSettings.Length != 1)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, this.ServiceName));
			}

            //更新します。
            serviceSettings[0].WaitForStartup = this.WaitForStartup;
            // Only the single matched setting is sent back, carrying the new flag value.
            Context.Instance.Proxy.UpdateOsServiceSetting(serviceSettings[0]);
            return null;
        }
    }
}
