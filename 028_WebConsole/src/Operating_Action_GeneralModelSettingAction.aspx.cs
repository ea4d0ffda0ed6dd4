using System;
using System.Collections;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Perspective.Resource;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// A model's settings (Operating/GeneralModelSetting.aspx, opened from the settings icon of a group's
/// model list, ModelListTableModel, and from a model policy's path, PolicyActionDetailAction): edit
/// answers the model (name, type, priority), its host profile with the named ones it may take, the host
/// profile each of its group's hosts has under it (IProfileManager GetHostProfileByModel), the machine
/// and monitoring profiles offered for it (EnumerateAvailableMachineProfile, EnumerateAvailableMonitoringProfile)
/// with its monitoring profile, and its policies (opened with frompage=modelproperty);
/// savehostprofile gives it the named host profile chosen (as the group's Host profile tab) and answers
/// edit again.
/// </summary>
public partial class Operating_Action_GeneralModelSettingAction : SSCPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        Guid modelId = SSCUtility.StringToGuid(Request["id"]);
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "savehostprofile":
                ServerGroup model = groupManager.QueryGroupById(modelId);
                CustomProfile named = profileManager.GetHostProfile(ElementType.CustomProfile, SSCUtility.StringToGuid(Request["hostprofilelistcombox"]));
                OperatingSystemType osType = named == null || named.OsCustomSetting == null ? OperatingSystemType.None : named.OsCustomSetting.OperatingSystemType;
                // As the group's Host profile tab: a Linux profile brings its licence settings, but to a VM server model.
                HostProfileUtility.SetHostProfile(ElementType.ServerGroup, modelId, SSCUtility.StringToGuid(Request["hostprofilelistcombox"]),
                    (osType & OperatingSystemType.Linux) == OperatingSystemType.Linux && model.Type != ServerGroupType.VMServer);
                AddModelSetting(serializerData, groupManager, profileManager, modelId);
                break;
            case "edit":
                AddModelSetting(serializerData, groupManager, profileManager, modelId);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void AddModelSetting(Hashtable serializerData, IGroupManager groupManager, IProfileManager profileManager, Guid modelId)
    {
        ServerGroup model = groupManager.QueryGroupById(modelId);
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["groupid"], model.Name, "javascript:void(0);"));
        serializerData.Add("modelname", model.Name);
        serializerData.Add("modeltype", new ModelListTableModel(this, model.ParentGroupId, 2).ConvertToCell(model, 1).text);
        serializerData.Add("priority", model.Priority);

        // Its host profile, and the named ones it may take (of every OS type), the one it was taken from selected.
        CustomProfile profile = profileManager.GetHostProfile(ElementType.ServerGroup, modelId);
        OperatingSystemType osType = profile == null || profile.OsCustomSetting == null ? OperatingSystemType.None : profile.OsCustomSetting.OperatingSystemType;
        Hashtable hostProfile = HostProfileUtility.InitProfileInfo(profile, osType, ElementType.ServerGroup, modelId);
        hostProfile["ostype"] = ModelUtility.ConvertOsTypeToString(osType);
        serializerData.Add("hostprofile", hostProfile);
        SSCMenu namedProfiles = new SSCMenu();
        namedProfiles.id = "hostprofilelistcombox";
        foreach (CustomProfile named in profileManager.EnumerateReferenceHostProfile(modelId, ElementType.ServerGroup) ?? new CustomProfile[0])
        {
            SSCMenuItem item = new SSCMenuItem();
            item.action = SSCUtility.GuidToString(named.Identifier);
            item.name = named.ProfileName + (named.OsCustomSetting == null ? string.Empty : " (" + ModelUtility.ConvertOsTypeToString(named.OsCustomSetting.OperatingSystemType) + ")");
            item.selected = item.action == (string)hostProfile["profileid"];
            namedProfiles.Add(item);
        }
        serializerData.Add("hostprofilelistcombox", namedProfiles);

        // The group's hosts, each with the host profile it has under the model (its own, else the model's).
        List<object[]> hosts = new List<object[]>();
        foreach (ServerDefinition host in groupManager.EnumerateServerDefinitionOfGroup(model.ParentGroupId) ?? new ServerDefinitionCollection())
        {
            CustomProfile hostsProfile = profileManager.GetHostProfileByModel(host.Identifier, modelId);
            OsCustomSetting os = hostsProfile == null ? null : hostsProfile.OsCustomSetting;
            hosts.Add(new object[] { host.HostName, os == null ? string.Empty : os.ProfileName,
                os == null ? string.Empty : ModelUtility.ConvertOsTypeToString(os.OperatingSystemType), os == null ? string.Empty : os.HostName });
        }
        serializerData.Add("hostprofiletable", CreateTable(hosts, 4));

        // The machine and monitoring profiles offered for the model, and its monitoring profile.
        List<object[]> machineProfiles = new List<object[]>();
        foreach (MachineProfile machineProfile in profileManager.EnumerateAvailableMachineProfile(modelId) ?? new MachineProfile[0])
        {
            machineProfiles.Add(new object[] { machineProfile.ProfileName, "javascript:editMachineProfile('" + SSCUtility.GuidToString(machineProfile.Identifier) + "')" });
        }
        serializerData.Add("machineprofiletable", CreateTable(machineProfiles, 1));
        List<object[]> monitoringProfiles = new List<object[]>();
        foreach (MonitoringProfile monitoringProfile in profileManager.EnumerateAvailableMonitoringProfile(modelId, ElementType.ServerGroup) ?? new MonitoringProfile[0])
        {
            monitoringProfiles.Add(new object[] { monitoringProfile.Name, monitoringProfile.Description });
        }
        serializerData.Add("monitoringprofiletable", CreateTable(monitoringProfiles, 2));
        MonitoringProfile own = groupManager.GetMonitoringProfile(ElementType.ServerGroup, modelId);
        serializerData.Add("monitoringprofile", own == null ? string.Empty : own.Name);

        // Its policies, each opening the policy's settings as from the model (PolicySettingAction and the handling pages lead back here).
        List<object[]> policies = new List<object[]>();
        foreach (Policy policy in groupManager.EnumeratePolicyOfGroup(modelId) ?? new PolicyCollection())
        {
            string parameters = "'action':'showdetail','id':'" + SSCUtility.GuidToString(policy.Identifier) + "','policynodeid':'"
                + SSCUtility.GuidToString(ControlTreeNodeUtility.GetNodeIdByType(ControlTreeNodeType.PolicyNode)) + "','frompage':'modelproperty','groupid':'"
                + SSCUtility.GuidToString(model.ParentGroupId) + "','modelid':'" + SSCUtility.GuidToString(modelId) + "'";
            policies.Add(new object[] { policy.Name, "javascript:openSettingView('Control/PolicySetting.aspx','Control/Action/PolicySettingAction.aspx',{parameters:{"
                + parameters + "},actionParameters:{" + parameters + "}});" });
        }
        serializerData.Add("policytable", CreateTable(policies, 1));
    }

    private static SSCTableView CreateTable(List<object[]> rows, int columnCount)
    {
        ValuesTableModel model = new ValuesTableModel(columnCount);
        model.SetObjects(rows.ToArray());
        model.Sort(0, true);
        return SSCUtility.CreateSSCTableView(model);
    }

    /// <summary>A row of texts; in a table of one column, the second value is the first one's link.</summary>
    private class ValuesTableModel : SSCTableModel
    {
        public ValuesTableModel(int columnCount) : base(columnCount) { }

        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            object[] values = (object[])obj;
            SSCTableCell cell = ColumnCount == 1 ? SSCTableCell.CreateLinkCell((string)values[0], (string)values[1]) : SSCTableCell.CreateTextCell((string)values[column]);
            cell.SetSortValue(cell.text);
            return cell;
        }
    }
}
