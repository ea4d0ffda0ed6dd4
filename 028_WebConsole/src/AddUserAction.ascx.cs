/*
 * Serves the user add and edit screen as a JSON endpoint. Page_Load picks a handler from the
 * "action" request value. Each handler reads request fields, calls the user manager and stores its
 * results under fixed keys in the shared serializerData hashtable, which is then written to the
 * response as JSON. Saving branches again on "actiontype" into creating or updating an account
 * with its groups and role settings. Several tables are also passed to SaveDetailTableView under
 * names that match their JSON keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Profile;
using System.Web.SessionState;
using WebConsole.Web.Util;
using WebConsole.Serialize;
using WebConsole.Business;
using ZenvoNor;
using ZenvoNor.Service;
using ZenvoNor.UniversalConnector;
using ZenvoNor.Model;
using WebConsole.Web.WcfClientProxy;
using System.ServiceModel;
using WebConsole.Serialize.Json;
using System.ServiceModel.Channels;
using ZenvoNor.Localization;

public partial class Control_User_Action_AddUserAction : SSCPage, IRequiresSessionState
{
    /// <summary>
    /// Holds every key and value the handlers produce for the current request. Hashtable.Add throws
    /// on a duplicate key, so each key may be added only once per request; GetAllRoleList guards
    /// its add with Contains.
    /// </summary>
    private Hashtable serializerData;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Recreated on each load, so keys from an earlier request cannot collide with the Add
        // calls below.
        this.serializerData = new Hashtable();

        // A missing or unknown action matches no case, leaves the hashtable empty and produces the
        // JSON of an empty table.
        switch (Request["action"])
        {
            case "add":
                this.InitAddPage();
                break;
            case "edit":
                this.InitEditPage();
                break;
            case "showaddprivilege":
                this.InitAddPrivilegeListTable();
                break;
            case "showeditprivilege":
                this.InitEditPrivilege();
                break;
            case "editprivilegeAction":
                this.EditPrivilege();
                break;
            case "addgroup":
                this.GetAvailableUserGroup();
                break;

            case "save":
                this.SaveUser();
                break;
        }
        // Serialization runs after whichever handler ran, so if a handler throws, nothing is
        // written here.
        JsonSerializer serializer = JsonSerializer.GetInstance();
        string jsonStr = serializer.ToJson(this.serializerData);

        Response.Write(jsonStr);
    }

    /// <summary>
    /// On success no keys are added, so save responses carry the empty hashtable's JSON. An
    /// unrecognised actiontype does nothing.
    /// </summary>
    private void SaveUser()
    {
        switch (Request["actiontype"])
        {
            case "addaction":
                this.AddAction();
                break;

            case "editaction":
                this.EditAction();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the user's assigned-role table, stores it under "rolelisttable" and returns it
    /// under "rolelist". Both InitEditPage and EditPrivilege call it, so it must run only once per
    /// request or the Add throws on the duplicate key.
    /// </summary>
    private void RefreshRoleListTable()
    {
        SSCTableView tableView = this.CreateRoleListTableView();
        SSCUtility.SaveDetailTableView(tableView, "rolelisttable");
        this.serializerData.Add("rolelist", tableView);
    }


    /// <summary>
    /// Table model that turns RoleSetting rows into three columns: role name, description and a
    /// localized scope label. Any other object, or a column past 2, yields a blank new cell.
    /// </summary>
    private class AvailableRoleListTableModel : SSCTableModel
    {
        #region internal
        public AvailableRoleListTableModel(int columnCount) : base(columnCount)
        {
        }
        #endregion
        public override SSCTableCell ConvertToCell(object obj, int column)
        {
            SSCTableCell cell = new SSCTableCell();
            if (obj is RoleSetting)
            {
                RoleSetting roleSetting = obj as RoleSetting;
                switch (column)
                {
                    case 0:
                        cell = SSCTableCell.CreateTextCell(roleSetting.Role.Name);
                        cell.SetSortValue(roleSetting.Role.Name);
                        break;
                    case 1:
                        cell = SSCTableCell.CreateTextCell(roleSetting.Role.Description);
                        cell.SetSortValue(roleSetting.Role.Description);
                        break;
                    case 2:
                        // Flags are tested in the order ForAll, ForResource, ForSystem, so a type
                        // with several bits set shows only the first match. If none match, the
                        // blank cell created above is kept and its text becomes the sort value.
                        if ((roleSetting.Role.RoleType & RoleType.ForAll) == RoleType.ForAll)
                        {
                            cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_ForAll);
                        }
                        else if ((roleSetting.Role.RoleType & RoleType.ForResource) == RoleType.ForResource)
                        {
                            cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_AllResource);
                        }
                        else if ((roleSetting.Role.RoleType & RoleType.ForSystem) == RoleType.ForSystem)
                        {
                            cell = SSCTableCell.CreateTextCell(Resources.Messages.Text_ForSystem);
                        }
                        cell.SetSortValue(cell.text);
                        break;
                }
            }
            return cell;
        }
    }

    /// <summary>
    /// Add mode returns a breadcrumb ending in the localized "new" text, a certification combo with
    /// LocalUser preselected, the full group list and the initial role list.
    /// </summary>
    private void InitAddPage()
    {
        string text = (string)GetGlobalResourceObject("Messages", "Text_New");
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], text, "javascript:return void(0);"));
        serializerData.Add("certificationtypecombox", InitCertificationTypeComboBox(CertificationType.LocalUser));
        serializerData.Add("usergrouplisttable", this.InitUserGroupListTable());
        SSCTableView tableView = InitRoleListTable();
        serializerData.Add("rolelisttableforadduser", tableView);
    }

    /// <summary>
    /// Builds a two-item combo, LocalUser then SystemLDAP. Each item's action carries the enum name
    /// so AddAction and EditAction can Enum.Parse it back. The item matching certiType is marked
    /// selected; for any other type, no item is selected.
    /// </summary>
    private SSCMenu InitCertificationTypeComboBox(CertificationType certiType)
    {
        SSCMenu combox = new SSCMenu();
        combox.id = "certificationtypecombox";
        combox.name = "certificationtypecombox";

        string name = null;
        CertificationType type = CertificationType.LocalUser;
        name = UserUtility.CertificationTypeToString(type);
        SSCMenuItem item = new SSCMenuItem();
        item.id = name;
        item.action = type.ToString();
        item.name = name;
        if (type == certiType)
        {
            item.selected = true;
        }
        combox.Add(item);

        type = CertificationType.SystemLDAP;
        name = UserUtility.CertificationTypeToString(type);
        item = new SSCMenuItem();
        item.id = name;
        item.action = type.ToString();
        item.name = name;
        combox.Add(item);
        if (type == certiType)
        {
            item.selected = true;
        }

        return combox;
    }

    /// <summary>
    /// Edit mode loads the account by the "userid" GUID and returns its fields, its groups and its
    /// role table. A null email is sent as an empty string.
    /// </summary>
    private void InitEditPage()
    {
        string id = Request["userid"];

        Guid userIdentifier = SSCUtility.StringToGuid(id);

        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserAccount userAccount = manager.QueryUserAccount(userIdentifier);
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["id"], userAccount.Name, "javascript:return void(0);"));
        serializerData.Add("userid", userAccount.Identifier.ToString("N"));
        serializerData.Add("username", userAccount.Name);
        serializerData.Add("certificationtypecombox", InitCertificationTypeComboBox(userAccount.CertificationType));
        serializerData.Add("mailtoaddress", userAccount.EmailAddress != null ? userAccount.EmailAddress : "");
        serializerData.Add("userdescription", userAccount.Description);
        serializerData.Add("belongedgrouplisttable", this.InitBelongedGroupListTable(userIdentifier));

        RefreshRoleListTable();

        // isadmin reports whether the logged-in user is an administrator; it says nothing about
        // the account being edited.
        serializerData.Add("isadmin", WebConsole.Web.Util.LoginManager.UserAccountType == ZenvoNor.UserAccountType.Administrators);
        // Only the presence of a password is reported, as the "HasSetPassword" flag; the password
        // itself is not added to the output.
        if (userAccount.Password != null)
        {
            serializerData.Add("HasSetPassword", "true");
        }
    }

    /// <summary>
    /// Builds the combo of roles of one type for the privilege editor. If enumeration throws,
    /// noAuthority is set once and an empty menu is returned.
    /// </summary>
    private SSCMenu GetAllRoleList(RoleType roleType, string roleId)
    {
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        Role[] roleArray = null;
        try
        {
            roleArray = manager.EnumerateRoleByType(roleType, Request.UserLanguages[0]);
        }
        catch (Exception)
        {
            if (!serializerData.Contains("noAuthority"))
            {
                serializerData.Add("noAuthority", true);
            }
        }

        SSCMenu menu = new SSCMenu();
        menu.id = "rolelistcombox";
        menu.name = "rolelistcombox";
        if (roleArray != null && roleArray.Length > 0)
        {
            for (int i = 0; i < roleArray.Length; i++)
            {
                SSCMenuItem item = new SSCMenuItem();
                item.id = roleArray[i].Identifier.ToString("N");
                item.action = roleArray[i].Identifier.ToString("N");
                // action packs "id,roleType,description", for example the 32-hex role id, then
                // "ForResource", then the description. EditPrivilege later splits the posted value
                // and reads only element 0 as the new role id, so extra commas in a description do
                // not affect it.
                item.action = item.action + "," + GetRoleTypeString(roleArray[i].RoleType);
                item.action = item.action + "," + roleArray[i].Description;
                item.name = roleArray[i].Name;
                // roleId begins with the 32-character "N" form of a role GUID, followed by a
                // location part (see GetRoleIdArray). Its first 32 characters therefore pick out
                // the role that is currently assigned.
                if (roleArray[i].Identifier.Equals(SSCUtility.StringToGuid(roleId.Substring(0, 32))))
                {
                    item.selected = true;
                }
                menu.Add(item);
            }
        }
        return menu;
    }

    /// <summary>
    /// Returns the name of the first flag found in the order ForAll, ForResource, ForSystem, or
    /// null when none of them is set.
    /// </summary>
    private string GetRoleTypeString(RoleType roleType)
    {
        string type = null;
        if ((roleType & RoleType.ForAll) == RoleType.ForAll)
        {
            type = RoleType.ForAll.ToString();
        }
        else if ((roleType & RoleType.ForResource) == RoleType.ForResource)
        {
            type = RoleType.ForResource.ToString();
        }
        else if ((roleType & RoleType.ForSystem) == RoleType.ForSystem)
        {
            type = RoleType.ForSystem.ToString();
        }
        return type;
    }

    /// <summary>
    /// Lists the roles the user can still be given: the available roles minus the ids returned by
    /// UserUtility.GetExistRoleId. Null settings and settings with a null role are skipped.
    /// </summary>
    private void InitAddPrivilegeListTable()
    {
        Guid userId = SSCUtility.StringToGuid(Request["userid"]);
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        RoleSetting[] allAvailableRoleArray = manager.EnumerateAvailableRole(userId, Request.UserLanguages[0]);
        List<Guid> existRoleId = UserUtility.GetExistRoleId();
        List<RoleSetting> toAddRoleArray = new List<RoleSetting>();
        if (allAvailableRoleArray != null && allAvailableRoleArray.Length > 0)
        {
            foreach (RoleSetting role in allAvailableRoleArray)
            {
                if (role != null && role.Role != null && !existRoleId.Contains(role.Role.Identifier))
                {
                    toAddRoleArray.Add(role);
                }
            }
        }

        SSCTableView availableListTableView = UserUtility.CreateRoleListTableViewForUserAndGroup(toAddRoleArray.ToArray());
        serializerData.Add("addprivilegelisttable", availableListTableView);
    }

    /// <summary>
    /// Converts the roleType text to the enum and builds the combo only when a privilege id was
    /// posted; otherwise no "allrolelist" key is sent.
    /// </summary>
    private void InitEditPrivilege()
    {
        string privilegeId = Request["privilegeidstring"];
        string roleTypeString = Request["roleType"];
        RoleType type = (RoleType)SSCUtility.ConvertStringToEnum(typeof(RoleType), roleTypeString);

        if (!string.IsNullOrEmpty(privilegeId))
        {
            SSCMenu allRoleList = this.GetAllRoleList(type, privilegeId);
            serializerData.Add("allrolelist", allRoleList);
        }
    }

    /// <summary>
    /// Replaces one assigned role with the one chosen in rolelistcombox at the given location, then
    /// returns the refreshed role table. Nothing happens unless both the old selection and the
    /// combo value are non-empty.
    /// </summary>
    private void EditPrivilege()
    {
        string selectedRoleString = Request["selectedroleinfo"];
        if (!string.IsNullOrEmpty(selectedRoleString) && !string.IsNullOrEmpty(Request["rolelistcombox"]))
        {
            string[] array = SSCUtility.StringSplit(Request["rolelistcombox"]);
            Guid newRoleId = SSCUtility.StringToGuid(array[0]);
            Guid userIentifier = SSCUtility.StringToGuid(Request["userid"]);
            Guid locationIentifier = SSCUtility.StringToGuid(Request["locationid"]);
            string[] selectedRoleInfo = SSCUtility.StringSplit(selectedRoleString);
            Guid oldRoleId = SSCUtility.StringToGuid(selectedRoleInfo[0]);
            // Any non-empty childrencheckbox value means the role passes down to child resources.
            // An empty location GUID forces this to true whatever the checkbox says.
            bool isTakeOverRole = true;
            if (string.IsNullOrEmpty(Request["childrencheckbox"]))
            {
                isTakeOverRole = false;
            }

            if (Guid.Empty.Equals(locationIentifier))
            {
                isTakeOverRole = true;
            }

            RoleRelation objRoleRelation = new RoleRelation();
            objRoleRelation.TargetResourceId = locationIentifier;
            objRoleRelation.RoleId = newRoleId;
            objRoleRelation.UserAccountId = userIentifier;
            objRoleRelation.IsTakeOverRole = isTakeOverRole;
            IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            // oldRoleId comes from the first element of selectedroleinfo. The manager receives the
            // new relation together with that old id to identify which assignment to change.
            manager.ChangeRoleToResource(objRoleRelation, oldRoleId);
            RefreshRoleListTable();
        }
    }

    /// <summary>
    /// Creates an account from the posted fields. groupIds and roleidsforadd are parsed into GUID
    /// arrays and passed with the account in a single call. The certification type is set only when
    /// the combo value is non-empty.
    /// </summary>
    private void AddAction()
    {
        string userName = Request["username"];
        string userPassword = Request["userpassword"];
        string mailToAddress = Request["mailtoaddress"];
        string userDescription = Request["userdescription"];
        string userGroupIdString = Request["groupIds"];
        string roleIdforadd = Request["roleidsforadd"];
        Guid[] groupArray = SSCUtility.StringToGuidArray(userGroupIdString);
        Guid[] roleArray = SSCUtility.StringToGuidArray(roleIdforadd);
        UserAccount account = new UserAccount();
        account.Name = userName;
        account.Password = userPassword;

        if (!string.IsNullOrEmpty(Request["certificationtypecombox"]))
        {
            account.CertificationType = (ZenvoNor.CertificationType)Enum.Parse(typeof(ZenvoNor.CertificationType), Request["certificationtypecombox"]);
        }
        account.EmailAddress = mailToAddress;
        account.Description = userDescription;
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        manager.CreateUserAccountSetting(account, groupArray, roleArray);
    }

    /// <summary>
    /// Updates an existing account. It loads the account, overwrites certification, email,
    /// description and password from the form, rebuilds the group and role lists, then saves with a
    /// flag that says whether the password changed.
    /// </summary>
    private void EditAction()
    {
        string mailToAddress = Request["mailtoaddress"];
        string userDescription = Request["userdescription"];
        string changedPassword = Request["enableeditpasswordcheck"];
        string userPassword = Request["userpassword"];
        string userId = Request["userid"];

        Guid userIdentifier = SSCUtility.StringToGuid(userId);
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserAccount userAccount = manager.QueryUserAccount(userIdentifier);
        if (!string.IsNullOrEmpty(Request["certificationtypecombox"]))
        {
            CertificationType oldType = userAccount.CertificationType;
            CertificationType newType = (ZenvoNor.CertificationType)Enum.Parse(typeof(ZenvoNor.CertificationType), Request["certificationtypecombox"]);
            userAccount.CertificationType = newType;
            // Switching between LocalUser and SystemLDAP in either direction forces the flag. For
            // example, LocalUser to SystemLDAP sends true even when enableeditpasswordcheck was
            // not "true".
            if((oldType == CertificationType.SystemLDAP && newType == CertificationType.LocalUser) || (oldType == CertificationType.LocalUser && newType == CertificationType.SystemLDAP))
            {
                changedPassword = "true";
            }
        }
        userAccount.EmailAddress = mailToAddress;
        userAccount.Description = userDescription;
        // The password is copied from the form whether or not the changed flag is set.
        userAccount.Password = userPassword;

        // Without groupIds, an empty array is sent rather than null.
        Guid[] groupArray = new Guid[] { };
        if (!string.IsNullOrEmpty(Request["groupIds"]))
        {
            groupArray = SSCUtility.StringToGuidArray(Request["groupIds"]);
        }

        List<RoleSetting> settingArray = new List<RoleSetting>();
        // roleids, locationIds and istakeovers are parallel lists read by the same index i, so the
        // last two need at least as many entries as roleids. Only the first 32 characters of each
        // role entry are used, which matches the id-plus-location row ids built by GetRoleIdArray.
        if (!string.IsNullOrEmpty(Request["roleids"]))
        {
            string[] roleArray = SSCUtility.StringSplit(Request["roleids"]);
            string[] locationArray = SSCUtility.StringSplit(Request["locationIds"]);
            string[] takeOverArray = SSCUtility.StringSplit(Request["istakeovers"]);
            
            UserAccount account = new UserAccount();
            account.Identifier = SSCUtility.StringToGuid(Request["userid"]);

            for (int i = 0; i < roleArray.Length; i++)
            {
                RoleSetting roleSetting = new RoleSetting();
                Role role = new Role();
                Guid roleIdentifier = SSCUtility.StringToGuid(roleArray[i].Substring(0, 32));
                role.Identifier = roleIdentifier;
                roleSetting.Role = role;
                Guid locationIdentifier = SSCUtility.StringToGuid(locationArray[i]);
                roleSetting.LocationId = locationIdentifier;
                roleSetting.User = account;
                // Only the exact string "1" means the role is inherited; any other value,
                // including "true", gives false.
                if (takeOverArray[i] == "1")
                {
                    roleSetting.IsTakeOver = true;
                }
                else
                {
                    roleSetting.IsTakeOver = false;
                }
                settingArray.Add(roleSetting);
            }
        }

        //if password changed
        if ("true".Equals(changedPassword))
        {
            // Only the literal "true" counts here, whether it came from the checkbox or was forced
            // by a certification switch above.
            manager.UpdateUserAccountSetting(userAccount, true, groupArray, settingArray.ToArray());
        }
        else
        {
            manager.UpdateUserAccountSetting(userAccount, false, groupArray, settingArray.ToArray());
        }
    }

    /// <summary>
    /// Loads the user's role settings into the assigned-role table. Without a userid, no query is
    /// made and an empty view is returned. A failed query sets noAuthority and also returns an
    /// empty view.
    /// </summary>
    private SSCTableView CreateRoleListTableView()
    {
        string userId = Request["userid"];
        Guid identifier = SSCUtility.StringToGuid(userId);
        RoleSetting[] roleArray = null;
        IUserManager manager;
        if (userId != null)
        {
            manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            try
            {
                roleArray = manager.EnumerateRoleSettingByUserId(identifier, Request.UserLanguages[0]);
            }
            catch (Exception)
            {
                serializerData.Add("noAuthority", true);
            }
        }

        SSCTableView tableView = new SSCTableView();
        if (roleArray != null)
        {
            UserUtility.RoleListTableModelForAssignedRole tableModel = new UserUtility.RoleListTableModelForAssignedRole(5);
            // Row ids come from GetRoleIdArray and line up index by index with roleArray.
            tableModel.SetObjects(roleArray, GetRoleIdArray(roleArray));
            tableView = SSCUtility.CreateSSCTableView(tableModel);
        }
        return tableView;
    }

    /// <summary>
    /// Builds one row id per setting: the role GUID in 32-character "N" form followed by
    /// SSCUtility.GuidToString of the location. A null setting keeps its slot as null, so the ids
    /// stay aligned with the rows.
    /// </summary>
    private string[] GetRoleIdArray(RoleSetting[] roleSettingArray)
    {
        List<string> stringArray = new List<string>();
        if (roleSettingArray != null)
        {
            foreach (RoleSetting setting in roleSettingArray)
            {
                if (setting != null)
                {
                    stringArray.Add(setting.Role.Identifier.ToString("N") + SSCUtility.GuidToString(setting.LocationId));
                }
                else
                {
                    stringArray.Add(null);
                }
            }
        }
        return stringArray.ToArray();
    }

    /// <summary>
    /// Loads every user group for add mode and stores the table under "usergrouplisttable" before
    /// returning it.
    /// </summary>
    private SSCTableView InitUserGroupListTable()
    {
        UserGroup[] allUserGroupArray = UserUtility.GetAllUserGroup();
        SSCTableView tableView = UserUtility.CreateUserGroupListTableView(allUserGroupArray);
        SSCUtility.SaveDetailTableView(tableView, "usergrouplisttable");
        return tableView;
    }

    /// <summary>
    /// Loads the initial roles for a new user in the request's first language and stores the table
    /// under "rolelisttableforadduser".
    /// </summary>
    private SSCTableView InitRoleListTable()
    {
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        Role[] roleArray = manager.EnumerateInitRole(Request.UserLanguages[0]);
        SSCTableView tableView = UserUtility.CreateRoleListTableView(roleArray);
        SSCUtility.SaveDetailTableView(tableView, "rolelisttableforadduser");
        return tableView;
    }

    private SSCTableView InitBelongedGroupListTable(Guid userIdentifier)
    {
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserGroup[] userGroupArray = manager.EnumerateUserGroupByUserAccountId(userIdentifier, Request.UserLanguages[0]);
        SSCTableView tableView = UserUtility.CreateBelongedGroupListTableView(userGroupArray);
        return tableView;
    }

    /// <summary>
    /// Lists the groups that can still be added: all available groups, queried with an empty user
    /// GUID, minus the ids returned by UserUtility.GetExistId. The result uses the belonged-group
    /// table layout.
    /// </summary>
    private void GetAvailableUserGroup()
    {
        IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        UserGroup[] allUserGroupArray = manager.EnumerateAvailableUserGroup(Guid.Empty, Request.UserLanguages[0]);

        List<Guid> existUserGroupId = UserUtility.GetExistId();

        List<UserGroup> availableList = new List<UserGroup>();
        if (allUserGroupArray != null)
        {
            foreach (UserGroup userGroup in allUserGroupArray)
            {
                if (!existUserGroupId.Contains(userGroup.Identifier))
                {
                    availableList.Add(userGroup);
                }
            }
        }

        SSCTableView availableListTableView = UserUtility.CreateBelongedGroupListTableView(availableList.ToArray());
        serializerData.Add("addbelongedgrouplisttable", availableListTableView);
    }

    /// <summary>
    /// Builds a two-column belonged-group model over the given groups, with row ids from
    /// GetUserGroupListTableRowId. The empty view created first is replaced by the one built from
    /// the model.
    /// </summary>
    private SSCTableView CreateAvailableGroupListTableView(UserGroup[] userGroup)
    {
        SSCTableView tableView = new SSCTableView();

        UserUtility.BelongedGroupListTableModel tableModel = new UserUtility.BelongedGroupListTableModel(2);
        tableModel.SetObjects(userGroup, UserUtility.GetUserGroupListTableRowId(userGroup));
        tableView = SSCUtility.CreateSSCTableView(tableModel);

        return tableView;
    }
}
