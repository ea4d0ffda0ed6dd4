/*
 * Answers the machine-profile add and edit page, choosing its work by the "action" request value
 * and replying with JSON. The show and refresh actions load a profile through IProfileManager
 * where needed and build its field data with MachineProfileUtility for the server-group element
 * type. They add that data, the group combo box, the named-profile combo box and, for add and
 * edit, the node path to one Hashtable, which the write at the end of Page_Load serializes. The
 * commit and refreshNetwork actions return early, and the disk actions fill the same Hashtable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using Resources;
using ZenvoNor.Model;

public partial class Resource_Profile_Action_AddMachineProfileAction : SSCPage
{
    private static ILog logger = LogManager.GetLogger(typeof(Resource_Profile_Action_AddMachineProfileAction).Name);

    /// <summary>
    /// Each case either fills serializerData and falls through to the single write at the end, or
    /// returns after its own handling; an unknown or missing action serializes the empty table.
    /// Each key is added once per request, which matters because Hashtable.Add throws on a
    /// duplicate key.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        var action = Request["action"];
        Hashtable serializerData = new Hashtable();
        switch (action)
        {
            case "showforadd":
                this.InitInformationForAdd(serializerData);
                break;
            case "showforedit":
                this.InitInformationForEdit(serializerData);
                break;
            case "refreshmachineprofile":
                this.RefreshMachineProfile(serializerData);
                break;
            case "addcommit":
                // Returning here skips the JSON write below, so nothing from serializerData is
                // sent for an add commit.
                MachineProfileUtility.AddMachineProfile();
                return;
            case "editcommit":
                // The edited profile is named by the profileId request value; a single space is
                // written and the method returns before the JSON write.
                MachineProfileUtility.UpdateMachineProfile(SSCUtility.StringToGuid(Request["profileId"]));
                Response.Write(" ");
                return;
            case "refreshNetwork":
                INetworkDeviceManager networkManager = (INetworkDeviceManager)SSCUtility.GetManagerByType(typeof(INetworkDeviceManager).Name);
                Guid groupId = SSCUtility.StringToGuid(Request["groupId"]);
                // Network names are listed for the requested group with Guid.Empty as the second
                // id, then written here; the return keeps the end of the method from writing a
                // second time.
                var networkList = networkManager.EnumerateVirtualNetworkNameByGroupInfo(groupId, Guid.Empty);
                serializerData.Add("networkInfo", MachineProfileUtility.InitNetworkInfo(null, networkList));
                Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
                return;
            case "getextenddiskInfo":
                serializerData.Add("extendDiskInfo", this.GetExtendDiskInfo());
                // The raw request string is echoed back, even when GetExtendDiskInfo could not
                // parse it.
                serializerData.Add("extendDiskNum", Request["extendDiskNum"]);
                break;
            case "getbusnumberandpostioninfo":
                serializerData.Add("extendDisk", this.GetBusNumberAndPosition());
                break;
            default:
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private List<ExtendDiskInfomationList> GetBusNumberAndPosition()
    {
        Guid currentGroupId = SSCUtility.StringToGuid(Request["groupId"]);
        return MachineProfileUtility.GetExtendDiskBusNumberAndPosition(ElementType.ServerGroup, currentGroupId, Guid.Empty);
    }

    /// <summary>
    /// Returns a default ExtendDiskInfo unless extendDiskNum parses as an Int32; for example "3"
    /// passes 3 to InitExtendDiskInfo with the requested group, while "", "abc" or a value past
    /// Int32 range keep the default object.
    /// </summary>
    public ExtendDiskInfo GetExtendDiskInfo()
    {
        ExtendDiskInfo extendDiskInfo = new ExtendDiskInfo();
        int tempdiskNum;
        if (!String.IsNullOrEmpty(Request["extendDiskNum"]) && Int32.TryParse(Request["extendDiskNum"], out tempdiskNum))
        {
            Guid currentGroupId = SSCUtility.StringToGuid(Request["groupId"]);
            extendDiskInfo = MachineProfileUtility.InitExtendDiskInfo(tempdiskNum, ElementType.ServerGroup, currentGroupId, Guid.Empty);
        }
        return extendDiskInfo;
    }

    private void InitInformationForAdd(Hashtable serializerData)
    {
        // No profile exists yet, so InitProfileInfo gets null and Guid.Empty as the group.
        Hashtable machineProfileInfo = this.InitMachineProfileInformation(null, Guid.Empty);
        SSCMenu nodepath = SSCUtility.GetNodepath(Request["id"], (string)GetGlobalResourceObject("Messages", "Text_New"), "javascript:return void(0);");
        serializerData.Add("machineProfileInfo", machineProfileInfo);
        // An empty manage id is passed here, while the edit view passes the profile's tenant id.
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(""));
        serializerData.Add("nodepath", nodepath);
        serializerData.Add("selectedProfileCombox", this.InitSeletedProfileCombox());
    }

    private void InitInformationForEdit(Hashtable serializerData)
    {
        // The lookup may return null for an unknown id; the later steps that read the profile
        // check for null first.
        MachineProfile machineProfile = this.GetMachineProfile(SSCUtility.StringToGuid(Request["profileId"]));
        Guid groupId = Guid.Empty;
        // A missing profile or missing ComputerSystemProfile keeps Guid.Empty as the group.
        if (machineProfile != null && machineProfile.ComputerSystemProfile != null && machineProfile.ComputerSystemProfile.ResourcePoolType.Equals(ResourcePoolType.Dedicated))
        {
            // Only a dedicated profile is matched to a group, by looking up its tenant id among
            // the available groups; with no match the group stays Guid.Empty.
            ServerGroup[] privateGroups = MachineProfileUtility.GetAvailableGroup();
            ServerGroup selectedPrivateGroup = MachineProfileUtility.GetServerGroupByTenantId(machineProfile.ComputerSystemProfile.TenantId, privateGroups);
            if (selectedPrivateGroup != null)
            {
                groupId = selectedPrivateGroup.Identifier;
            }
        }

        Hashtable machineProfileInfo = this.InitMachineProfileInformation(machineProfile,groupId);
       
        SSCMenu nodepath = null;
        // Without a profile the node path has no trailing name or link; otherwise it ends with the
        // profile name.
        if (machineProfile == null)
        {
            nodepath = SSCUtility.GetNodepath(Request["id"]);
        }
        else
        {
            nodepath = SSCUtility.GetNodepath(Request["id"], machineProfile == null ? "" : machineProfile.ProfileName, "javascript:return void(0);");
        }
        serializerData.Add("machineProfileInfo", machineProfileInfo);
        string manageId = "";
        // The tenant id is both sent as resourcemanagedid and passed to the group combo box below;
        // isdeletedgroup is sent only when the extended parameters carry that key.
        if (machineProfile != null && machineProfile.ComputerSystemProfile != null)
        {
            manageId = machineProfile.ComputerSystemProfile.TenantId;
            serializerData.Add("resourcemanagedid",machineProfile.ComputerSystemProfile.TenantId);
            if (machineProfile.ComputerSystemProfile.ExtendedParameters != null && machineProfile.ComputerSystemProfile.ExtendedParameters.ContainsKey("isDeletedGroup"))
            {
                serializerData.Add("isdeletedgroup",machineProfile.ComputerSystemProfile.ExtendedParameters["isDeletedGroup"]);
            }
        }
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(manageId));
        serializerData.Add("nodepath", nodepath);
        serializerData.Add("selectedProfileCombox", this.InitSeletedProfileCombox());
    }

    private void RefreshMachineProfile(Hashtable serializerData)
    {
        MachineProfile machineProfile = this.GetMachineProfile(SSCUtility.StringToGuid(Request["profileId"]));
        // Unlike the edit view, the group comes straight from the groupId request value, not from
        // the profile's tenant.
        Hashtable machineProfileInfo = this.InitMachineProfileInformation(machineProfile,SSCUtility.StringToGuid(Request["groupId"]));
        serializerData.Add("machineProfileInfo", machineProfileInfo);
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(""));
        serializerData.Add("selectedProfileCombox", this.InitSeletedProfileCombox());
    }

    private MachineProfile GetMachineProfile(Guid profileId)
    {
        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        MachineProfile machineProfileInfo = profileManager.GetNamedMachineProfileById(profileId);

        return machineProfileInfo;
    }

    private Hashtable InitMachineProfileInformation(MachineProfile profile,Guid groupId)
    {
        Hashtable profileInfo = MachineProfileUtility.InitProfileInfo(profile, ElementType.ServerGroup, groupId, Guid.Empty);
        return profileInfo;
    }

    private SSCMenu InitSeletedProfileCombox()
    {
        // The same named-profile combo box is built for the add, edit and refresh views.
        List<MachineProfile> namedMachineList = MachineProfileUtility.GetNamedMachineProfileList();
        return MachineProfileUtility.GetNamedMachineProfileCombox(namedMachineList);
    }
}
