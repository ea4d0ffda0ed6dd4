/*
 * Creates a datacenter under a virtual manager. The first positional names the manager and the
 * second the new datacenter, with an optional description. ParseParams only checks counts and the
 * description option. Invoke finds the manager among the virtual top managers, builds a Datacenter
 * PhysicalGroup and passes it to CreateDataCenter with the manager's identifier.
 */
using System;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    [Command(
        "datacenter add",
        Help = "COMMANDDataCenterAdd",
        Description = "TargetDataCenterAdd")]
    [CommandConstants(
        MinParamNumber = 2, MaxParamNumber = 4,
        Options = new string[] { OPTION_DESCRIPTION})]
	internal class DataCenterAdd : CommandBase
    {
        #region Constant Fields
        // Index of the virtual manager name in CommandParams.
        private const int PARAM_VIRTUALMANAGER = 0;

	    // Index of the new datacenter name in CommandParams.
	    private const int PARAM_DATACENTERNAME = 1;

        private const string OPTION_DESCRIPTION = "-description";
        #endregion

		#region CommandBase members

		// On a failed check it returns before Logger.CompleteMessage, so only successful parses
		// log both messages.
		protected override bool ParseParams(string[] args)
		{
			Logger.StartMessage();
			// Check Parameters
			if (this.CommandParams.Length != 2)
			{
                // Exactly two positionals: manager name and datacenter name.
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
				return false;
			}

            // -description given with no words is an error.
            if (this.OptionParamTable.ContainsKey(OPTION_DESCRIPTION) && this.OptionParamTable[OPTION_DESCRIPTION].Length == 0)
            {
                ParameterCheckErrorString = Utility.EditErrorMessage(Resource.OptionError, OPTION_DESCRIPTION);
                return false;
            }

			Logger.CompleteMessage();
			return true;
		}

        protected override string Invoke()
        {
			Logger.StartMessage();
            string virtualManagerName = this.CommandParams[PARAM_VIRTUALMANAGER];

            // Get Virtual Manager
            ManagerCollection managers = Context.Instance.Proxy.EnumerateVirtualTop();
            // Matches the name against either HostName or IpAddress and takes the first manager
            // found.
            Manager selectedVirtualManager = managers.Find(
                delegate(Manager manager)
                { return String.Equals(manager.HostName, virtualManagerName) || Object.Equals(manager.IpAddress, virtualManagerName); });

            // No matching virtual manager throws NotFound3.
            if (selectedVirtualManager == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, virtualManagerName));
            }

            PhysicalGroup dataCenter = new PhysicalGroup();
            dataCenter.Name = this.CommandParams[PARAM_DATACENTERNAME];
            dataCenter.Type = PhysicalGroupType.Datacenter;
            if (this.OptionParamTable.ContainsKey(OPTION_DESCRIPTION))
            {
                // The description words are joined with single spaces; the values "main" and
                // "site" become "main site".
                dataCenter.Description = string.Join(" ", this.OptionParamTable[OPTION_DESCRIPTION]);
            }
			// Completion is logged before CreateDataCenter runs, so it is logged even if that call
			// fails; the command returns null.
			Logger.CompleteMessage();
            // Create Datacenter
            Context.Instance.Proxy.CreateDataCenter(dataCenter, selectedVirtualManager.Identifier);
            return null;
        }
		#endregion
	}
}
