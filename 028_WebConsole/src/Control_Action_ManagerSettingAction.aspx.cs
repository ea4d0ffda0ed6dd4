/*
 * Answers the manager form. Without action=save it only reads; with it, it writes the posted
 * fields onto a new or stored manager, registers it and reads it back. A managerid of Guid.Empty
 * means a new manager, and only in that case is the posted type taken and the licence checked.
 * ManagerValues turns the result into the form's JSON table. It lists every registrable type for a
 * new manager and only its own type for a registered one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;
using Manager = ZenvoNor.Model.Manager;

/// <summary>
/// Adds a manager, or edits the one of managerid (Control/ManagerSetting.aspx, from the Link manager list):
/// show answers its values (QueryManager), save registers them (CreateManager, under the manager's own
/// identifier when it is edited) and answers them read back. A type whose provider needs a licence the
/// management server does not hold is refused (Msg_Error_AddManagerWithNoneLicense).
/// </summary>
public partial class Control_Action_ManagerSettingAction : SSCPage
{
    /// <summary>The types one registers (as ssc add manager).</summary>
    private static readonly ManagerType[] Types =
    {
        ManagerType.VirtualCenter, ManagerType.StandaloneEsxManager, ManagerType.HyperVManager, ManagerType.HyperVCluster,
        ManagerType.XenManager, ManagerType.KvmManager, ManagerType.DpmWinLinux, ManagerType.CaltetixStorage, ManagerType.Symmetrix,
        ManagerType.Clarix, ManagerType.NetAppStorage, ManagerType.SmisService, ManagerType.NetvisorPro, ManagerType.SoftwareLoadBalancer,
        ManagerType.ProgrammableFlowController, ManagerType.VCloudNetworkAndSecurity,
    };

    /// <summary>The licences the provider of the type is loaded with (the providers' ModuleAttribute); the other types need none.</summary>
    private static readonly Dictionary<ManagerType, OptionLicenses> RequiredLicenses = new Dictionary<ManagerType, OptionLicenses>
    {
        { ManagerType.HyperVManager, OptionLicenses.VMManager },
        { ManagerType.HyperVCluster, OptionLicenses.VMManager },
        { ManagerType.CaltetixStorage, OptionLicenses.CaltetixStorage },
        { ManagerType.Symmetrix, OptionLicenses.EMCSymmetrix64 },
        { ManagerType.Clarix, OptionLicenses.Clarix },
        { ManagerType.NetAppStorage, OptionLicenses.StorageLicense | OptionLicenses.StorageNetAppLicense },
        { ManagerType.SmisService, OptionLicenses.VAStorage },
    };

    protected void Page_Load(object sender, EventArgs e)
    {
        ILinkManagerManager linkManager = SSCUtility.GetManagerByType(typeof(ILinkManagerManager).Name) as ILinkManagerManager;
        Guid managerId = SSCUtility.StringToGuid(Request["managerid"]);
        // A new manager defaults to VirtualCenter, which is the type the add form shows as
        // selected.
        Manager manager = managerId == Guid.Empty ? new Manager { Type = ManagerType.VirtualCenter } : linkManager.QueryManager(managerId);
        if ("save".Equals(Request["action"]))
        {
            // The type is set only when adding. An edit keeps its stored type, and its menu offers
            // no other.
            if (managerId == Guid.Empty)
            {
                manager.Type = ManagerUtility.GetManagerTypeByManagerTypeName(Request["type"]);
                OptionLicenses required;
                ILicenseManager licenseManager = SSCUtility.GetManagerByType(typeof(ILicenseManager).Name) as ILicenseManager;
                // Every bit of the required licence must be held. NetAppStorage needs
                // StorageLicense and StorageNetAppLicense, so holding only StorageLicense leaves
                // the AND short of required and refuses the add. Types missing from
                // RequiredLicenses pass.
                if (RequiredLicenses.TryGetValue(manager.Type, out required) && (licenseManager.GetLicenseSummary().Option & required) != required)
                {
                    // Thrown before any field is written or anything is registered.
                    throw new SSCWebException(Resources.Messages.Msg_Error_AddManagerWithNoneLicense);
                }
            }
            manager.HostName = Request["hostname"];
            // Blank fields become null. IPAddress.Parse and the Uri constructor throw on text they
            // cannot read.
            manager.IpAddress = string.IsNullOrEmpty(Request["ipaddress"]) ? null : IPAddress.Parse(Request["ipaddress"]);
            manager.Url = string.IsNullOrEmpty(Request["url"]) ? null : new Uri(Request["url"]);
            manager.PortNo = SSCUtility.ParseStringToInt(Request["port"]);
            manager.UserId = Request["account"];
            // A blank password keeps the stored one; ManagerValues never sends a password back.
            if (!string.IsNullOrEmpty(Request["password"]))
            {
                manager.Password = Request["password"];
            }
            // CreateManager answers the identifier as a string. Reading the manager back makes the
            // answer show the stored values and connection status.
            manager = linkManager.QueryManager(new Guid(linkManager.CreateManager(manager, managerId)));
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(ManagerValues(manager)));
    }

    /// <summary>The node path, the type menu (only its own type for a registered manager) and the manager's values.</summary>
    private Hashtable ManagerValues(Manager manager)
    {
        Hashtable serializerData = new Hashtable();
        // A manager with an identifier is registered; the new one built in Page_Load has
        // Guid.Empty.
        bool registered = manager.Identifier != Guid.Empty;
        // The path shows the host name, else the IP address, else the URL, and a new manager shows
        // Add. Convert.ToString turns a missing address and URL into an empty string.
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], registered ? manager.HostName ?? Convert.ToString(manager.IpAddress ?? (object)manager.Url) : "Add", null));
        SSCMenu type = new SSCMenu();
        type.id = "type";
        foreach (ManagerType managerType in registered ? new[] { manager.Type } : Types)
        {
            SSCMenuItem item = new SSCMenuItem();
            // Item ids join the menu id with the enum's number. Both action and name carry the
            // type's display name.
            item.id = type.id + (int)managerType;
            item.action = ManagerUtility.GetManagerTypeNameByManagerType(managerType);
            item.name = item.action;
            item.selected = managerType == manager.Type;
            type.Add(item);
        }
        serializerData.Add("type", type);
        serializerData.Add("managerid", registered ? SSCUtility.GuidToString(manager.Identifier) : string.Empty);
        serializerData.Add("hostname", manager.HostName ?? string.Empty);
        serializerData.Add("ipaddress", manager.IpAddress == null ? string.Empty : manager.IpAddress.ToString());
        serializerData.Add("url", manager.Url == null ? string.Empty : manager.Url.OriginalString);
        // A port of 0 is shown as an empty field.
        serializerData.Add("port", manager.PortNo == 0 ? string.Empty : manager.PortNo.ToString());
        serializerData.Add("account", manager.UserId ?? string.Empty);
        serializerData.Add("status", ManagerUtility.GetManagerConnectionStatusText(manager.ConnectionStatus));
        return serializerData;
    }
}
