/*
 * Shows the OS services of one machine chosen by name or UUID, and supplies the shared option
 * parsing and machine lookup that OsServiceUpdate inherits. ParseParams accepts no positional
 * values and defers to ParseCommonParams, which fills Name, Uuid and ShowMode. Invoke then
 * resolves the machine through GetTargetMachine and hands it to ShowUtility.ShowOsService with the
 * chosen mode.
 */
using System;

using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.OsService
{
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3, Options = new string[] { KeyVertical, KeyName, KeyUuid })]
    [Command("osservice show", Help = "COMMANDShowOsService", Description = "TargetShowOsService")]
    [Command("show osservice", Alias = "osservice show")]
    [Command("osserviceshow", Alias = "osservice show")]
    class OsServiceShow : CommandBase
    {
        private const string KeyVertical = "-vertical";
        private const string KeyName = "-name";
        // Protected so the subclass can read them; Name stays null and Uuid stays Guid.Empty when
        // the option is absent.
        protected string Name = null;
        private const string KeyUuid = "-uuid";
        protected Guid Uuid = Guid.Empty;

        // CSV unless -vertical is given, which sets it to null.
        private string ShowMode = ShowUtility.showMode_CSV;

        protected override bool ParseParams(string[] args)
        {
            // All input comes through options, so any positional value is a parameter count error.
            if (this.CommandParams.Length != 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (!ParseCommonParams())
            {
                return false;
            }
            return true;
        }

        // -name and -uuid each need exactly one value: none gives OptionError and several give
        // NotSpecifiedTwoOrMore. A blank name fails as a format error, and a uuid must pass
        // Guid.TryParse. -vertical must carry no value. Afterwards exactly one target must be set:
        // neither fails with SpecifiedError, and both fail with NotSpecifyWith.
        protected bool ParseCommonParams()
        {
            if (this.OptionParamTable.ContainsKey(KeyName))
            {
                if (this.OptionParamTable[KeyName].Length == 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, KeyName);
                    return false;
                }

                if (this.OptionParamTable[KeyName].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, KeyName);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(this.OptionParamTable[KeyName][0]))
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, KeyName, this.OptionParamTable[KeyName][0]);
                    return false;
                }

                this.Name = this.OptionParamTable[KeyName][0];
            }
            
            if (this.OptionParamTable.ContainsKey(KeyUuid))
            {
                if (this.OptionParamTable[KeyUuid].Length == 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, KeyUuid);
                    return false;
                }

                if (this.OptionParamTable[KeyUuid].Length != 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, KeyUuid);
                    return false;
                }

                Guid g;
                if (Guid.TryParse(this.OptionParamTable[KeyUuid][0], out g) == false)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, KeyUuid, this.OptionParamTable[KeyUuid][0]);
                    return false;
                }
                this.Uuid = g;
            }
            
            if (this.OptionParamTable.ContainsKey(KeyVertical))
            {
                if (this.OptionParamTable[KeyVertical].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, KeyVertical, this.OptionParamTable[KeyVertical][0]);
                    return false;
                }
                this.ShowMode = null;
            }
            
            if (string.IsNullOrWhiteSpace(this.Name) && this.Uuid == Guid.Empty)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.SpecifiedError, KeyName, KeyUuid);
                return false;
            }

            if (this.Name != null && this.Uuid != Guid.Empty)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, KeyName, KeyUuid);
                return false;
            }

            return true;
        }

        protected override string Invoke()
        {
            var m = this.GetTargetMachine();
            if (!ShowUtility.ShowOsService(m, this.ShowMode))
            {
                // A false result from ShowOsService becomes a not-found error naming whichever
                // identifier the user gave.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, this.Name == null ? this.Uuid.ToString() : this.Name));
            }
            return null;
        }

        // Uuid wins when set and is searched with searchVm enabled, while a name is searched
        // without it; both search the virtual view.
        protected ZenvoNor.Model.Machine GetTargetMachine()
        {
            if (this.Uuid != Guid.Empty)
            {
                return Utility.SearchMachineModel(this.Uuid.ToString(), ViewType.VirtualView, searchVm: true);
            }
            if (!string.IsNullOrWhiteSpace(this.Name))
            {
                return Utility.SearchMachineModel(this.Name, ViewType.VirtualView);
            }
            // Parsing rejects the case where neither is set, so this is only reached if that check
            // was skipped.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Internal Error."));
        }
    }
}
