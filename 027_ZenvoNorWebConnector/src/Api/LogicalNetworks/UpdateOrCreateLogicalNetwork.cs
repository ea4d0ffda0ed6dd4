/*
 * Handles a PUT that updates a logical network when one with the given name already exists and
 * creates it otherwise, then returns the stored network. InvokeImpl fixes the order of steps:
 * check the parameters, look the name up, validate the body for update or create, save, apply any
 * firewall action, set the status, and read the network back. Each class carries its own
 * SupportedVersion range and derives from the one before. Version 3 onward changes only which
 * GetLogicalNetwork builder shapes the response. Version 4 onward adds a firewall action, which it
 * checks in ValidateParameters and carries out in ApplyNetworkSetting after the save.
 */
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20140410;
using ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.LogicalNetworks
{
    /// <summary>
    /// Update or create a LogicalNetwork
    /// </summary>
    /// <remarks>
    /// OperationGroup: LogicalNetworks
    /// Verb: PUT
    /// </remarks>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20121020)]
    class UpdateOrCreateLogicalNetwork2 : WebOperationBase<LogicalNetworkBase>
    {
        public UpdateOrCreateLogicalNetwork2(string logicalNetwork, string dummy,
            UpdateOrCreateLogicalNetwork req)
        {
            LogicalNetwork = logicalNetwork;
            Request = req;
            // The logic object is resolved once, here, and every override in the derived classes
            // goes through this same instance.
            Logic = LogicFactory.Get<INetworkLogic>();
        }

        public string LogicalNetwork { get; set; }
        public UpdateOrCreateLogicalNetwork Request { get; set; }

        internal INetworkLogic Logic { get; set; }

        /// <summary>
        /// Throws HttpBadRequestException for a blank name or a missing body before anything is
        /// looked up or saved; derived classes call this first and then add their own checks.
        /// </summary>
        internal virtual void ValidateParameters()
        {
            if (LogicalNetwork.IsBlank())
            {
                throw new HttpBadRequestException("Missing logicalNetwork parameter.");
            }
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }
        }

        internal override LogicalNetworkBase InvokeImpl()
        {
            ValidateParameters();

            HttpStatusCode status;
            // The lookup result chooses the path: a non-null entry means update, null means
            // create.
            var current = Logic.FindNetworkSettingByName(LogicalNetwork);
            if (current != null)
            {
                Logger.Info("Update LogicalNetwork = {0}", LogicalNetwork);
                // The body is validated only once the path is known, because update and create are
                // validated differently.
                LogicalNetworkValidator.Validate(Request, update: true);
                Logic.UpdateLogicalNetwork(current, Request, MinSupportedApiVersion);
                status = HttpStatusCode.OK;
                // The name is replaced with the one stored on the found entry, so
                // ApplyNetworkSetting and the final read use that name rather than the caller's
                // text.
                LogicalNetwork = current.Network.Name;
            }
            else
            {
                Logger.Info("Create LogicalNetwork = {0}", LogicalNetwork);
                LogicalNetworkValidator.Validate(Request, update: false);
                Logic.CreateLogicalNetwork(LogicalNetwork, Request, MinSupportedApiVersion);
                status = HttpStatusCode.Created;
            }

            // Runs after the save in both paths; if it throws, the network has already been
            // updated or created, but no status is set.
            ApplyNetworkSetting();

            // The status chosen above (200 for update, 201 for create) is assigned only once the
            // firewall step has finished.
            HttpStatusCode = status;
            return GetLogicalNetwork(LogicalNetwork);
        }

        /// <summary>
        /// Hook for versions that take no firewall action; version 4 overrides it.
        /// </summary>
        internal virtual void ApplyNetworkSetting()
        {
            // do nothing
        }

        internal virtual LogicalNetworkBase GetLogicalNetwork(string name)
        {
            return Logic.GetLogicalNetwork2(name);
        }

    }

    /// <summary>
    /// Update for CreateLogicalNetwork
    /// </summary>
    /// <remarks>
    /// OperationGroup: LogicalNetworks
    /// Verb: PUT
    /// </remarks>
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20130406)]
    class
        UpdateOrCreateLogicalNetwork3 : UpdateOrCreateLogicalNetwork2
    {
        public UpdateOrCreateLogicalNetwork3(string logicalNetwork, string dummy,
            UpdateOrCreateLogicalNetwork req)
            : base(logicalNetwork, null, req)
        {
        }

        internal override LogicalNetworkBase GetLogicalNetwork(string name)
        {
            return Logic.GetLogicalNetwork3(name);
        }
    }

    [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
    class UpdateOrCreateLogicalNetwork4 : UpdateOrCreateLogicalNetwork3
    {
        /// <summary>
        /// The second argument here is the firewall action, while the base constructor gets null in
        /// that position.
        /// </summary>
        public UpdateOrCreateLogicalNetwork4(string logicalNetwork, string firewallAction,
            UpdateOrCreateLogicalNetwork req)
            : base(logicalNetwork, null, req)
        {
            FirewallAction = firewallAction;
        }

        public string FirewallAction { get; set; }

        /// <summary>
        /// The parsed value is discarded. The call makes the firewall value pass through SafeToEnum
        /// before the network is looked up or saved.
        /// </summary>
        internal override void ValidateParameters()
        {
            base.ValidateParameters();

            FirewallAction.SafeToEnum<TriBool>("firewall");
        }

        internal override void ApplyNetworkSetting()
        {
            var firewallAction = FirewallAction.SafeToEnum<TriBool>("firewall");
            // None means the caller asked for no firewall change, so the saved network is left as
            // it is.
            if (firewallAction == TriBool.None)
            {
                return;
            }

            // Reads the entry again by name after the save, so a network created in this request
            // is found too.
            var entry = Logic.GetNetworkSettingByName(LogicalNetwork);
            if (entry.FirewallSettings.IsEmpty())
            {
                return;
            }

            // Only the first firewall setting's EnableFlag is consulted.
            var setting = entry.FirewallSettings[0];
            switch (firewallAction)
            {
            case TriBool.Enable:
                // Enable on an already enabled setting reapplies it; otherwise
                // UpdateFirewallSettingStatus is called. Disable calls that same method with only
                // the identifier, so the EnableFlag branch is what differs.
                if (setting.EnableFlag)
                {
                    Logger.Info("Reapply firewall setting: {0}", entry.Network.Name);
                    Client.ReapplyFirewallSetting(entry.Network.Identifier);
                }
                else
                {
                    Logger.Info("Enable firewall setting: {0}", entry.Network.Name);
                    Client.UpdateFirewallSettingStatus(entry.Network.Identifier);
                }
                break;
            case TriBool.Disable:
                if (setting.EnableFlag)
                {
                    Logger.Info("Disable firewall setting: {0}", entry.Network.Name);
                    Client.UpdateFirewallSettingStatus(entry.Network.Identifier);
                }
                else
                {
                    // Disable on a setting that is already disabled only logs and makes no client
                    // call.
                    Logger.Info("Firewall setting already disabled: {0}", entry.Network.Name);
                }
                break;
            default:
                // Any other parsed value ends here, after the network has already been saved.
                throw new HttpInvalidArgumentException(
                    string.Format("Invalid firewall parameter: {0}", FirewallAction));
            }
        }

        internal override LogicalNetworkBase GetLogicalNetwork(string name)
        {
            return Logic.GetLogicalNetwork4(name);
        }
    }

    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
    class UpdateOrCreateLogicalNetwork5 : UpdateOrCreateLogicalNetwork4
    {
        public UpdateOrCreateLogicalNetwork5(string logicalNetwork, string firewallAction, UpdateOrCreateLogicalNetwork req)
            : base(logicalNetwork, firewallAction, req)
        {
        }

        internal override LogicalNetworkBase GetLogicalNetwork(string name)
        {
            return Logic.GetLogicalNetwork5(name);
        }
    }
}
