/*
 * Serves one AJAX endpoint whose action parameter picks the work. showforadd and showforedit
 * answer the form's values. addcommit and editcommit check the name, lay the posted fields over a
 * new or stored profile, save it and answer the saved values. FromForm and AddProfileInfo are the
 * two directions between request fields and profile, and both use the same field names. Every
 * answer is a JSON table, except a rejected name, which sets status 400 and writes an array
 * holding one Message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

/// <summary>
/// A named host profile's form (Resource/Profile/AddHostProfile.aspx, opened by the host profile list's
/// edit icon, editHostProfile, and by its Add): its name, OS type, resource pool (public, or private to a
/// group's tenant), host name, default account and organization, written through IProfileManager's
/// CreateHostProfile (addcommit) and UpdateHostProfile (editcommit), as the machine profile's form does.
/// </summary>
public partial class Resource_Profile_Action_AddHostProfileAction : SSCPage
{
    /// <summary>
    /// Any action other than these four writes the empty table. Each branch calls AddProfileInfo at
    /// most once, which matters because Hashtable.Add throws on a key already present.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        IProfileManager profileManager = (IProfileManager)SSCUtility.GetManagerByType(typeof(IProfileManager).Name);
        Guid profileId = SSCUtility.StringToGuid(Request["profileId"]);
        Hashtable serializerData = new Hashtable();
        switch (Request["action"])
        {
            case "showforadd":
                AddProfileInfo(serializerData, null);
                break;
            case "showforedit":
                AddProfileInfo(serializerData, profileManager.GetHostProfile(ElementType.CustomProfile, profileId));
                break;
            case "addcommit":
            case "editcommit":
                // Both commit actions share this path; add only chooses between a new and a stored
                // profile, and between create and update.
                bool add = Request["action"] == "addcommit";
                string name = Request["profilename"];
                // As the machine profile's form: a profile has a name of its own.
                if (string.IsNullOrEmpty(name) || profileManager.EnumerateHostProfile().Any(p => p.ProfileName == name && (add || p.Identifier != profileId)))
                {
                    // The name check lets an edit keep its own name. Editing profile A named web
                    // and saving it as web again finds only A, whose Identifier equals profileId,
                    // so it passes. Adding a second profile named web fails.
                    Response.StatusCode = 400;
                    Response.Write(JsonSerializer.GetInstance().ToJson(new[] { new Hashtable { { "Message", string.IsNullOrEmpty(name) ? "The profile has no name." : "A profile named " + name + " exists." } } }));
                    return;
                }
                // An edit starts from the stored profile so that settings the form does not carry
                // survive FromForm.
                CustomProfile profile = add ? new CustomProfile() : profileManager.GetHostProfile(ElementType.CustomProfile, profileId);
                FromForm(profile);
                // True exactly when FromForm wrote a new DefaultPassword. A blank field tells the
                // manager to leave the stored password in place.
                Dictionary<string, bool> updatePasswords = new Dictionary<string, bool> { { "DefaultPassword", !string.IsNullOrEmpty(Request["defaultpassword"]) } };
                // The manager's returned profile replaces the local one, so the answer shows what
                // the manager returned rather than what was posted.
                profile = add ? profileManager.CreateHostProfile(profile, updatePasswords) : profileManager.UpdateHostProfile(profile, updatePasswords);
                AddProfileInfo(serializerData, profile);
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    /// <summary>Writes the form's values over the profile (its other settings stay as they are).</summary>
    private void FromForm(CustomProfile profile)
    {
        profile.ProfileName = Request["profilename"];
        // Creates the OS settings when the profile has none and stores that same object on the
        // profile, so the writes through os land on it.
        OsCustomSetting os = profile.OsCustomSetting = profile.OsCustomSetting ?? new OsCustomSetting();
        os.NamedFlag = true;
        os.ProfileName = profile.ProfileName;
        os.OperatingSystemType = (OperatingSystemType)SSCUtility.ConvertStringToEnum(typeof(OperatingSystemType), Request["ostype"]);
        os.ResourcePoolType = MachineProfileUtility.StringToResourcePoolType(Request["publicType"]);
        // A tenant is kept only for the Dedicated pool, taken from the group chosen in
        // selectedgroupCombox. Any other pool clears TenantId, so switching a profile to public
        // drops its tenant.
        os.TenantId = os.ResourcePoolType == ResourcePoolType.Dedicated ? MachineProfileUtility.GetTenantIdByServerGroup(SSCUtility.StringToGuid(Request["selectedgroupCombox"])) : null;
        os.HostName = Request["hostname"];
        os.DefaultAccount = Request["defaultaccount"];
        // The form is never sent the password, so an empty field means keep the stored one.
        if (!string.IsNullOrEmpty(Request["defaultpassword"]))
        {
            os.DefaultPassword = Request["defaultpassword"];
        }
        OrganizedDefinition organized = profile.OrganizedDefinition = profile.OrganizedDefinition ?? new OrganizedDefinition();
        organized.Owner = Request["owner"];
        organized.Organization = Request["organization"];
        organized.ProductId = Request["productid"];
    }

    /// <summary>The profile's values for the form (an empty form for none), with the menus of OS types and groups.</summary>
    private void AddProfileInfo(Hashtable serializerData, CustomProfile profile)
    {
        // A new profile, or one without these settings, is shown from fresh default objects, so
        // the enum fields show their defaults and the strings come out empty.
        OsCustomSetting os = (profile == null ? null : profile.OsCustomSetting) ?? new OsCustomSetting();
        OrganizedDefinition organized = (profile == null ? null : profile.OrganizedDefinition) ?? new OrganizedDefinition();
        // The last path element is the localized Text_New for a new profile and the profile's name
        // otherwise.
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], profile == null ? (string)GetGlobalResourceObject("Messages", "Text_New") : profile.ProfileName, "javascript:void(0);"));
        serializerData.Add("profileid", profile == null ? string.Empty : SSCUtility.GuidToString(profile.Identifier));
        serializerData.Add("profilename", profile == null ? string.Empty : profile.ProfileName);
        serializerData.Add("ostype", HostProfileUtility.initOSTypeComboxinOperatingView(os.OperatingSystemType, ServerGroupType.Unknown));
        serializerData.Add("publicType", SSCUtility.ConvertEnumTypeToString(os.ResourcePoolType));
        // The group menu gets a tenant only for a Dedicated pool, matching FromForm.
        serializerData.Add("selectedgroupCombox", MachineProfileUtility.InitSelectGroupCombox(os.ResourcePoolType == ResourcePoolType.Dedicated ? os.TenantId : null));
        // Null strings go out as empty strings; the default password is never sent back.
        serializerData.Add("hostname", os.HostName ?? string.Empty);
        serializerData.Add("defaultaccount", os.DefaultAccount ?? string.Empty);
        serializerData.Add("owner", organized.Owner ?? string.Empty);
        serializerData.Add("organization", organized.Organization ?? string.Empty);
        serializerData.Add("productid", organized.ProductId ?? string.Empty);
    }
}
