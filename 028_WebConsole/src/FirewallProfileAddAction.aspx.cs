/*
 * Serves AJAX requests for a firewall profile add/edit screen. It picks its behavior from the
 * "action" request parameter and always answers with a JSON-serialized hashtable. "add" and "edit"
 * fill that hashtable with a breadcrumb path, a memo text and a packet filter table, which is
 * empty for add and built from the stored profile for edit. "saveProfile" and "submitProfile"
 * build a FirewallProfile from posted form fields through GetFirewallPofile and hand it to the
 * network device manager to update or create. PacketFilterTableView and the nested
 * PacketFilterTableModel turn packet filter rules into an eight-column table view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.JsonModel;
using WebConsole.Web.Util;

/// <summary>
/// ファイアウォールプロファイル登録画面アクションクラス。
/// </summary>
public partial class Resource_Network_Action_FirewallProfileAddAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response payload; the save and submit actions add nothing to it, so for them an empty
        // hashtable is serialized at the end.
        Hashtable json = new Hashtable();

        switch (Request["action"])
        {
            case "add":
                // A new profile has no name yet, so the last breadcrumb node uses the localized
                // "new" text and a no-op link.
                json.Add("nodepath", SSCUtility.GetNodepath(Request["id"], (String)GetGlobalResourceObject("Messages", "Text_New"), "javascript:void(0);"));
                json.Add("memo", (String)GetLocalResourceObject("Text_fwprofile_add"));
                // Passing null yields a table with no rows, because PacketFilterTableView
                // substitutes an empty array.
                json.Add("packetfiltertable", PacketFilterTableView(null));
                break;
            case "edit":
                json.Add("memo", (String)GetLocalResourceObject("Text_fwprofile_edit"));
                INetworkDeviceManager idManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
                Guid identifier = SSCUtility.StringToGuid(Request["fwProfileId"]);
                // The profile is looked up by the "fwProfileId" request value parsed into a Guid;
                // its name, description and rules prefill the form.
                FirewallProfile profile = idManager.QueryFirewallProfile(identifier);
                json.Add("nodepath", SSCUtility.GetNodepath(Request["id"], profile.Name, "javascript:void(0);"));
                json.Add("firewallProfileName", profile.Name);
                json.Add("destription", profile.Description);
                json.Add("packetfiltertable", PacketFilterTableView(profile.PacketFilteringProfiles));
                break;
            case "saveProfile":
                EditFirewallProfile();
                break;
            case "submitProfile":
                AddFirewallProfile();
                break;
        }
        // Every branch reaches this write, including unknown or missing actions, which produce the
        // empty hashtable.
        Response.Write(JsonSerializer.GetInstance().ToJson(json));
    }

    /// <summary>
    /// ファイアウォールプロファイル編集
    /// </summary>
    private void EditFirewallProfile()
    {
        INetworkDeviceManager idm = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // GetFirewallPofile sees action "saveProfile" here, so it starts from the stored profile
        // rather than a new one.
        FirewallProfile firewallProfile = GetFirewallPofile();

        idm.UpdateFirewallProfile(firewallProfile);
    }

    /// <summary>
    /// ファイアウォールプロファイル作成
    /// </summary>
    private void AddFirewallProfile()
    {
        INetworkDeviceManager idm = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
        // With any action other than "saveProfile", GetFirewallPofile starts from a new
        // FirewallProfile, so only the posted fields are set.
        FirewallProfile firewallProfile = GetFirewallPofile();

        idm.CreateFirewallProfile(firewallProfile);
    }

    /// <summary>
    /// ファイアウォールプロファイル編集、作成表コンポーネント情報設定
    /// </summary>
    /// <returns></returns>
    private FirewallProfile GetFirewallPofile()
    {
        FirewallProfile firewallProfile = null;
        // When saving, the stored profile is loaded so that properties not taken from the form
        // keep their stored values; otherwise a fresh instance is filled.
        if ("saveProfile".Equals(Request["action"]))
        {
            INetworkDeviceManager idManager = SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name) as INetworkDeviceManager;
            Guid identifier = SSCUtility.StringToGuid(Request["fwProfileId"]);
            firewallProfile = idManager.QueryFirewallProfile(identifier);
        }
        else
        {
            firewallProfile = new FirewallProfile();
        }

        string firewallProfileName = Request["fwprofilename"];
        string description = Request["description"];
        string rownumbers = Request["rownumbers"]; 

        // Row count comes from "rownumbers". Every other posted list is read by the same index, so
        // each must have at least as many entries; an address list keeps a blank address (any) in its place.
        if (!string.IsNullOrEmpty(rownumbers))
        {
            string[] rownum = SSCUtility.StringSplit(rownumbers);
            string[] protocoltypes = SSCUtility.StringSplit(Request["protocolvalues"]);
            // Address lists are split on an explicit comma; the other lists use StringSplit's
            // default separator.
            string[] sourips = SSCUtility.StringSplit(Request["sourIps"], ',');
            string[] sourports = SSCUtility.StringSplit(Request["sourports"]);
            string[] destips = SSCUtility.StringSplit(Request["destIps"], ',');
            string[] destports = SSCUtility.StringSplit(Request["destports"]);
            string[] traffichandlevalues = SSCUtility.StringSplit(Request["traffichandlevalues"]);
            List<PacketFilteringProfile> packetFilteringProfiless = new List<PacketFilteringProfile>();
            // Builds one rule per entry in rownum, so three row numbers produce three
            // PacketFilteringProfile objects, each taking its Number from the matching entry in
            // order.
            for (int count = 0; count < rownum.Length; count++)
            {
                PacketFilteringProfile pfp = new PacketFilteringProfile();
                pfp.Number = SSCUtility.ParseStringToInt(rownum[count] );
                // Protocol and handling arrive as integers and are converted with Enum.ToObject,
                // so "6" becomes the ProtocolType whose underlying value is 6; int.Parse throws on
                // non-numeric text.
                pfp.Protocol = (ProtocolType)Enum.ToObject(typeof(ProtocolType), int.Parse(protocoltypes[count]));
                pfp.SourceIpAddress = sourips[count];
                pfp.SourcePort = SSCUtility.ParseStringToInt( sourports[count]);
                pfp.DestinationIpAddress = destips[count];
                pfp.DestinationPort = SSCUtility.ParseStringToInt( destports[count]);
                pfp.Handling = (TrafficHandlingType)Enum.ToObject(typeof(TrafficHandlingType), int.Parse(traffichandlevalues[count]));
                packetFilteringProfiless.Add(pfp);
            }
            // The posted rows replace the profile's whole rule list; rules on a loaded profile are
            // not merged in.
            firewallProfile.PacketFilteringProfiles = packetFilteringProfiless.ToArray();
        }
        else {
            // With no posted rows the profile carries a null rule list, even when the loaded
            // profile had rules.
            firewallProfile.PacketFilteringProfiles = null;
        }

        // Name and description are always taken from the form, whichever base object was used.
        firewallProfile.Name = firewallProfileName;
        firewallProfile.Description = description;

        return firewallProfile;
    }

    /// <summary>
    /// パケットフィルタ表の作成
    /// </summary>
    /// <param name="fprofiles"></param>
    /// <returns></returns>
    public static SSCTableView PacketFilterTableView(PacketFilteringProfile[] fprofiles)
    {
        if (fprofiles == null)
        {
            // Null becomes an empty array, so the table has zero rows and GetRowId never receives
            // null.
            fprofiles = new List<PacketFilteringProfile>().ToArray();
        }
        // Eight columns match cases 0 to 7 in ConvertToCell.
        PacketFilterTableModel tableModel = new PacketFilterTableModel(8);
        if (fprofiles != null)
        {
            // Row ids come from GetRowId in the same order as the rules, pairing each row with its
            // rule.
            tableModel.SetObjects(fprofiles, GetRowId(fprofiles));
        }
        return SSCUtility.CreateSSCTableView( tableModel );
    }

    /// <summary>
    /// Returns each rule's Identifier in "N" format (32 hex digits, no hyphens), index-aligned with
    /// the input array.
    /// </summary>
    private static String[] GetRowId(PacketFilteringProfile[] pfp)
    {
        List<String> ids = new List<string>();
        for (int i = 0; i < pfp.Length; i++)
        {
            ids.Add(pfp[i].Identifier.ToString("N"));
        }
        return ids.ToArray();
    }

    public class PacketFilterTableModel : SSCTableModel
    {
        public PacketFilterTableModel(int columnCount)
            : base(columnCount)
        {

        }

        /// <summary>
        /// Called for each rule and column; obj is expected to be a PacketFilteringProfile, and a
        /// column outside 0 to 7 returns null.
        /// </summary>
        public override SSCTableCell ConvertToCell(Object obj, int column)
        {
            SSCTableCell cell = null;

            PacketFilteringProfile pfp = obj as PacketFilteringProfile;

            switch (column)
            {
                case 0:
                    cell = SSCTableCell.CreateNumberCell(pfp.Number.ToString());
                    cell.displayValue = pfp.Number.ToString();
                    cell.css = "center";
                    break;
                case 1:
                    // The cell shows the localized protocol text but keeps the enum's integer as
                    // displayValue, the same integer form GetFirewallPofile parses.
                    cell = SSCTableCell.CreateTextCell(NetworkUtility.GetProtocolType(pfp.Protocol));
                    cell.displayValue = ((int)pfp.Protocol).ToString();
                    break;
                case 2:
                    cell = SSCTableCell.CreateTextCell(pfp.SourceIpAddress);
                    break;
                case 3:
                    // Port 0 shows as an empty cell; for example, SourcePort 0 gives "" while 443
                    // gives "443".
                    cell = SSCTableCell.CreateNumberCell(pfp.SourcePort != 0 ? pfp.SourcePort.ToString() : string.Empty);
                    break;
                case 4:
                    cell = SSCTableCell.CreateTextCell(pfp.DestinationIpAddress);
                    break;
                case 5:
                    cell = SSCTableCell.CreateNumberCell(pfp.DestinationPort != 0 ? pfp.DestinationPort.ToString() : string.Empty);
                    break;
                case 6:
                    cell = SSCTableCell.CreateTextCell(NetworkUtility.GetHandleType(pfp.Handling));
                    cell.displayValue = ((int)pfp.Handling).ToString();
                    break;
                case 7:
                    // The edit link passes the rule's Identifier in "N" format, the same string
                    // used as its row id.
                    cell = SSCTableCell.CreateImageLinkCell("", "javascript:openEditPacketFilterPage('" + pfp.Identifier.ToString("N") + "')", Resources.Images.Img_Property, Resources.Messages.Button_Edit);
                    cell.css = "center";
                    break;
            }
            return cell;
        }
    }
}
