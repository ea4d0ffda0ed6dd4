/*
 * Answers requests from a server group's host profile tab and writes the result to the response as
 * a JSON-serialized Hashtable. Page_Load reads the "action" and the group id, looks up the group's
 * machine type, then branches. "changeprofile" and "gethostprofile" return profile data for a
 * requested OS type. "show" returns the stored profile with its menus, and "savehostprofile"
 * stores the chosen profile and then reads it back. InitHostProfileInfo builds the stored-profile
 * payload that "show" and "savehostprofile" share, and CheckGroupAndModelTypeforESXLisence
 * supplies the group type used by the license flag.
 */
using System;
using System.Collections;
using ZenvoNor.Model;
using ZenvoNor;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using System.Web.SessionState;
using WebConsole.Business;

/*------------------------------------------------
 * 管理画面_サーバグループ情報
 * ホストプロファイル：基本
 * リクエスト処理クラス
 *---------------------------------------------------
 *          [機能概要］
 *          リクエスト処理を行う
 *
 * ------------------------------------------------*/

public class Operating_Action_GroupPropertyTabForm_HostProfileSettingAction : SSCPage, IRequiresSessionState
{
    private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Operating_Action_GroupPropertyTabForm_HostProfileSettingAction).Name);

    #region ページ・ロード
    /// <summary>
    /// サーバグループ情報を処理する
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        Hashtable resultHt = new Hashtable();

        // URLPARAMMER
        string actionType = Request["action"];
        Guid groupId = SSCUtility.StringToGuid(Request["id"]);
        // Resolved before the switch because the three profile branches use it for the license
        // flag and InitHostProfileInfo passes it to the OS type menu.
        ServerGroupType grouptype = CheckGroupAndModelTypeforESXLisence(groupId);
        
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;

        // A missing or unrecognized action matches no case, so an empty Hashtable is serialized.
        switch (actionType)
        {
            case "changeprofile":
                //OS Type changed or profile changed .
                //set the hostprofile json properties with select the special combox value.
                Guid profileId = SSCUtility.StringToGuid(Request["profileid"]);
                OperatingSystemType ostype = (OperatingSystemType)SSCUtility.ConvertStringToEnum(typeof(OperatingSystemType), Request["ostype"]);
                CustomProfile hostProfile = profileManager.GetHostProfile(ElementType.CustomProfile, profileId);
                resultHt.Add("hostprofile", HostProfileUtility.InitProfileInfo(hostProfile, ostype, ElementType.ServerGroup, groupId));

                // The mask test needs every bit of Linux set in ostype. For example, a Linux
                // ostype on a group of type Unknown makes this condition false, so "isHideLicense"
                // is added as true.
                if ((ostype & OperatingSystemType.Linux) != OperatingSystemType.Linux ||
                    grouptype == ServerGroupType.VMServer)
                {
                    break;
                }
                resultHt.Add("isHideLicense", true);

                break;
            case "gethostprofile":
                //init the grid data.
                OperatingSystemType os = (OperatingSystemType)SSCUtility.ConvertStringToEnum(typeof(OperatingSystemType), Request["ostype"]);
                CustomProfile profile = profileManager.GetHostProfile(ElementType.ServerGroup, groupId);
                // A stored profile whose OS type differs from the requested one is dropped, so
                // InitProfileInfo builds data for the requested OS without it. A stored profile
                // with no OsCustomSetting is kept.
                if (profile != null && profile.OsCustomSetting != null && profile.OsCustomSetting.OperatingSystemType != os)
                {
                    profile = null;
                }
                Hashtable shown = HostProfileUtility.InitProfileInfo(profile, os, ElementType.ServerGroup, groupId);
                resultHt.Add("hostprofile", shown);
                // The named profiles of that OS type, for the form's profile menu.
                resultHt.Add("hostprofileinfo", new Hashtable { { "hostprofilelistcombox", HostProfileUtility.InitHostProfileListCombox(os, SSCUtility.StringToGuid((string)shown["profileid"]), groupId, ElementType.ServerGroup) } });
                
                if ((os & OperatingSystemType.Linux) != OperatingSystemType.Linux ||
                    grouptype == ServerGroupType.VMServer)
                {
                    break;
                }
                resultHt.Add("isHideLicense", true);
                break;
            case "show":
                //the saved host profile, as the tab opens.
                resultHt.Add("hostprofileinfo", InitHostProfileInfo(groupId, grouptype));
                break;
            case "savehostprofile":
                //record the select host profile.
                //this step should be done in successly, because has done in the server side.
                bool lisenceInitializeByProfile = false;
                OperatingSystemType ostypesave = (OperatingSystemType)SSCUtility.ConvertStringToEnum(typeof(OperatingSystemType), Request["ostype"]);
                // Uses the same Linux and non-VMServer rule as the other branches. Here the result
                // also tells SetHostProfile whether to initialize the license from the profile.
                if ((ostypesave & OperatingSystemType.Linux) == OperatingSystemType.Linux &&
                    grouptype != ServerGroupType.VMServer)
                {
                    lisenceInitializeByProfile = true;
                    resultHt.Add("isHideLicense", true);
                }
                Guid hostprofileselectid = SSCUtility.StringToGuid(Request["hostprofilelistcombox"]);
                HostProfileUtility.SetHostProfile(ElementType.ServerGroup, groupId, hostprofileselectid, lisenceInitializeByProfile);
                // Reads the profile back after saving, so the response reflects what was stored
                // rather than the request values.
                resultHt.Add("hostprofileinfo", InitHostProfileInfo(groupId, grouptype));
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(resultHt));
    }
    #endregion

    /// <summary>
    /// The OS type comes from the stored profile, or None when there is no profile or it has no
    /// OsCustomSetting. The OS type, profile and profile-and-model menus, plus the OS type text,
    /// are then added to the table that InitProfileInfo returns.
    /// </summary>
    private Hashtable InitHostProfileInfo(Guid serverGroupId,ServerGroupType machineType)
    {
        //init profile info with json object;
        IProfileManager profileManager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
        CustomProfile hostProfile = profileManager.GetHostProfile(ElementType.ServerGroup, serverGroupId);
        OperatingSystemType osType = OperatingSystemType.None;
        if (hostProfile != null && hostProfile.OsCustomSetting != null)
        {
            osType = hostProfile.OsCustomSetting.OperatingSystemType;
        }
        Hashtable hp = HostProfileUtility.InitProfileInfo(hostProfile, osType, ElementType.ServerGroup, serverGroupId);
        hp.Add("ostypelistcombox",HostProfileUtility.initOSTypeComboxinOperatingView(osType,machineType));
        // Both profile menus preselect the "profileid" entry that InitProfileInfo placed in hp.
        hp.Add("hostprofilelistcombox",HostProfileUtility.InitHostProfileListCombox(osType, SSCUtility.StringToGuid((string)hp["profileid"]), serverGroupId, ElementType.ServerGroup));
        hp.Add("hostprofileandmodellistcombox",HostProfileUtility.InitHostProfileAndModelListCombox(osType, SSCUtility.StringToGuid((string)hp["profileid"]), serverGroupId, ElementType.ServerGroup));
        hp.Add("ostypeinhostprofile", ModelUtility.ConvertOsTypeToString(osType));
        return hp;
    }

    /// <summary>
    /// Uses the type of the first sub-group as the group's machine type. A null or empty sub-group
    /// list gives Unknown, which callers treat as not VMServer.
    /// </summary>
    private ServerGroupType CheckGroupAndModelTypeforESXLisence(Guid serverGroupId)
    {
        //to check the group is VM or not, also to check the OSTYPE is VMWARE or not.
        IGroupManager groupManager = SSCUtility.GetManagerByType(typeof(IGroupManager).Name) as IGroupManager;
        ServerGroupCollection subgroup = groupManager.EnumerateSubGroup(serverGroupId);

        ServerGroupType machinetype = ServerGroupType.Unknown;

        if (subgroup != null && subgroup.Count > 0)
        {
            machinetype = subgroup[0].Type;
        }
        return machinetype;
    }

    /// <summary>
    /// The as cast yields null when Context.Profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile { get { return Context.Profile as System.Web.Profile.DefaultProfile; } }
    protected ASP.global_asax ApplicationInstance { get { return Context.ApplicationInstance as ASP.global_asax; } }
}
