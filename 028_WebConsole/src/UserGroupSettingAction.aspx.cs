/*
 * Handles the requests of the user group dialog and answers each with the JSON of one shared
 * hashtable. Actions "add" and "edit" load the node path and the user and role tables, and "save"
 * creates or updates a group. Actions "adduser" and "addrole" list the users and roles that can
 * still be picked. Each helper adds its results under its own keys to serializerData, which
 * Page_Load serializes only after the chosen action has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Serialize.Model;
using WebConsole.Web.Util;


public partial class Control_User_Action_UserGroupSettingAction : SSCPage
{
    /// <summary>
    /// This table is filled during one request and written once at the end. Hashtable.Add throws on
    /// a duplicate key, so each key may be added only once per request.
    /// </summary>
    private Hashtable serializerData = new Hashtable();

    protected void Page_Load(object sender, System.EventArgs e)
    {
        string action = Request["action"];
        // A missing or unknown action, and also "save", leaves serializerData empty, so the
        // response is the JSON of an empty table.
        switch (action)
        {
            case "add":
                InitUserGroup();
                break;
            case "edit":
                InitUserGroup();
                break;
            case "save":
                SaveUserGroup();   //AddUser,UpdateUser
                break;
            case "adduser":
                GetAvailableUser();
                break;
            case "addrole":
                GetAvailableRole();
                break;
            default:
                break;
        }

        Response.Write(JsonSerializer.GetInstance().ToJson(serializerData));
    }

    private void InitUserGroup()
    {
        //Display the action name of nodepath
        string actionNameInNodepath = null;
        // The action is read again here to pick the node path label, so any action other than
        // "add" that reaches this method gets the edit label.
        if (Request["action"] == "add")
        {
            actionNameInNodepath = (string)GetGlobalResourceObject("Messages", "MenuItem_AddGroup");
        }
        else
        {
            actionNameInNodepath = (string)GetGlobalResourceObject("Messages", "MenuItem_EditGroup");
        }
        serializerData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"],actionNameInNodepath,"javascript:void(0);"));

        //Get the userGroup object
        ZenvoNor.UniversalConnector.UserGroup userGroup = null;
        // For "edit", the group is queried by the id parameter in the browser's first preferred
        // language, and a null or empty name or description is sent as an empty string. For "add",
        // userGroup stays null, and both tables below are built from null.
        if (Request["action"] == "edit")
        {
            Guid userGroupId = SSCUtility.StringToGuid(Request["id"]);
            IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            userGroup = userManager.QueryUserGroup(userGroupId, this.Request.UserLanguages[0]);
            serializerData.Add("usergroupname", string.IsNullOrEmpty(userGroup.Name) ? string.Empty : userGroup.Name);
            serializerData.Add("description", string.IsNullOrEmpty(userGroup.Description) ? string.Empty : userGroup.Description);
        }

        //user 
        InitUserListTableView(userGroup);

        //role
        InitRoleListTableView(userGroup);
    }
    private void InitUserListTableView(ZenvoNor.UniversalConnector.UserGroup userGroup)
    {
        SSCTableView userlistTableView = null;
        if (userGroup != null)
        {
            // Without a group, which is the add case, null is passed in place of the group's owned
            // users.
            userlistTableView = UserUtility.CreateUserListTableView(userGroup.OwnedUsers);
        }
        else
        {
            userlistTableView = UserUtility.CreateUserListTableView(null);
        }
        serializerData.Add("userlisttable", userlistTableView);
    }

    private void InitRoleListTableView(ZenvoNor.UniversalConnector.UserGroup userGroup)
    {
        SSCTableView rolelistTableView = null;
        if (userGroup != null)
        {
            rolelistTableView = CreateRoleListTableView(userGroup.OwnedRoleSettings);
        }
        else
        {
            rolelistTableView = CreateRoleListTableView(null);
        }
        serializerData.Add("rolelisttable", rolelistTableView);
    }

    /// <summary>
    /// Uses a four-column RoleListTableModelForAssignedRole. Row ids come from
    /// GetRoleListTableRowIdForRoleSettings over the same array, so the objects and their ids stay
    /// paired. Null is passed through for a new group.
    /// </summary>
    public SSCTableView CreateRoleListTableView(RoleSetting[] roleSettingArray)
    {
        SSCTableView result = new SSCTableView();
        UserUtility.RoleListTableModelForAssignedRole tableModel = new UserUtility.RoleListTableModelForAssignedRole(4);
        tableModel.SetObjects(roleSettingArray, UserUtility.GetRoleListTableRowIdForRoleSettings(roleSettingArray));
        result = SSCUtility.CreateSSCTableView(tableModel);
        return result;
    }

    private void SaveUserGroup()
    {
        // The actiontype parameter, not action, chooses between creating and updating a group; any
        // other value saves nothing.
        string saveType = Request["actiontype"];
        switch (saveType)
        {
            case "add":
                AddUserGroup();
                break;
            case "edit":
                UpdateUserGroup();
                break;
            default:
                break;
        }
    }

    private void AddUserGroup()
    {
        ZenvoNor.UniversalConnector.UserGroup userGroup = new ZenvoNor.UniversalConnector.UserGroup();
        userGroup.Name = Request["usergroupname"];
        userGroup.Description = Request["description"];
        // The user and role id strings are converted with StringToGuidArray and passed to
        // CreateUserGroup together with the new group's name and description.
        Guid[] useridArray = SSCUtility.StringToGuidArray(Request["userids"]);
        Guid[] roleids = SSCUtility.StringToGuidArray(Request["roleids"]);
        IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        userManager.CreateUserGroup(userGroup, useridArray, roleids);
    }

    private void UpdateUserGroup()
    {
        IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        Guid userGroupId = SSCUtility.StringToGuid(Request["id"]);
        // If the query returns null, a new empty group is used instead. Only Description is taken
        // from the request, so the name stays as loaded.
        ZenvoNor.UniversalConnector.UserGroup userGroup = userManager.QueryUserGroup(userGroupId, this.Request.UserLanguages[0]);
        if (userGroup == null)
        {
            userGroup = new ZenvoNor.UniversalConnector.UserGroup();
        }
        userGroup.Description = Request["description"];
        
        List<RoleSetting> roleSetList = new List<RoleSetting>();
        Guid[] useridArray = SSCUtility.StringToGuidArray(Request["userids"]);
        List<Guid> roleIds = new List<Guid>();
        // Each comma-separated roleids entry packs three values: the first 32 characters are the
        // role id, the next 32 are the location id, and the rest is a boolean for IsTakeOver. For
        // example, an entry made of a role id, a location id and "True" gives a RoleSetting with
        // that role, that location and IsTakeOver true. An entry shorter than 64 characters makes
        // Substring throw, and a tail other than true or false, in any case, makes bool.Parse
        // throw.
        if (!string.IsNullOrEmpty(Request["roleids"]))
        {
            string[] roleidArray = Request["roleids"].Split(',');
            for (int i = 0; i < roleidArray.Length; i++)
            {
                RoleSetting roleSet = new RoleSetting();
                string strRoleid = roleidArray[i].Substring(0, 32);
                Guid roleId = SSCUtility.StringToGuid(strRoleid);
                roleIds.Add(roleId);
                Role roleObj = new Role();
                roleObj.Identifier = roleId;
                roleSet.Role = roleObj;
                roleSet.LocationId = SSCUtility.StringToGuid(roleidArray[i].Substring(32,32));
                roleSet.IsTakeOver = bool.Parse(roleidArray[i].Substring(64));
                UserAccount userObj = new UserAccount();
                // The setting's User carries the group's own id, which ties each role setting to
                // the group being updated.
                userObj.Identifier = userGroupId;
                roleSet.User = userObj;
                roleSetList.Add(roleSet);
            }
        }
        // OwnedRoleSettings is replaced wholesale by the parsed list. With an empty or missing
        // roleids value, the group is saved with no role settings and an empty role id array.
        userGroup.OwnedRoleSettings = roleSetList.ToArray();
        userManager.UpdateUserGroup(userGroup, useridArray, roleIds.ToArray());
    }

    /// <summary>
    /// Get available users
    /// </summary>
    private void GetAvailableUser()
    {
        //Display all users.
        IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        // All accounts are listed except those whose identifier is in UserUtility.GetExistId(). A
        // null collection still produces the addusertable entry, built from an empty array.
        UserAccountCollection users = userManager.EnumerateUserAccount();
        List<Guid> userIdList = UserUtility.GetExistId();
        List<UserAccount> userList = new List<UserAccount>();
        if (users != null)
        {
            foreach (UserAccount user in users)
            {
                if (!userIdList.Contains(user.Identifier))
                {
                    userList.Add(user);
                }
            }
        }

        {
            SSCTableView userlistTableView = UserUtility.CreateUserListTableView(userList.ToArray());
            serializerData.Add("addusertable", userlistTableView);
        }
    }

    /// <summary>
    /// Get available roles
    /// </summary>
    private void GetAvailableRole()
    {
        SSCTableView roleTableView = null;
        // Roles whose identifier appears in GetExistRoleId() are left out in both branches below.
        List<Guid> roleIddList = UserUtility.GetExistRoleId();
        
        // For an edit, the candidates are the role settings of the group named by id, skipping
        // null entries and entries without a Role. Otherwise, all roles in the first preferred
        // language are offered. Both results are stored under addroletable.
        if (Request["isAddorEdit"] == "edit")
        {
            Guid userGroupId = SSCUtility.StringToGuid(Request["id"]);
            ZenvoNor.UniversalConnector.RoleSetting[] roleSetArray = UserUtility.GetAllRoleSettingInfo(userGroupId, this.Request.UserLanguages[0]);
            List<RoleSetting> roleSetList = new List<RoleSetting>();
            if (roleSetArray != null && roleSetArray.Length > 0)
            {
                foreach (RoleSetting obj in roleSetArray)
                {
                    if (obj != null && obj.Role!=null && !roleIddList.Contains(obj.Role.Identifier))
                    {
                        roleSetList.Add(obj);
                    }
                }
            }
            roleTableView = UserUtility.CreateRoleListTableViewForUserAndGroup(roleSetList.ToArray());
        }
        else
        {
            ZenvoNor.Model.Role[] roleArray = GetAllRoleInfo();
            List<Role> roleList = new List<Role>();
            if (roleArray != null && roleArray.Length > 0)
            {
                foreach (Role obj in roleArray)
                {
                    if (!roleIddList.Contains(obj.Identifier))
                    {
                        roleList.Add(obj);
                    }
                }
            }
            roleTableView = UserUtility.CreateRoleListTableView(roleList.ToArray());
        }
        serializerData.Add("addroletable", roleTableView);
    }
    /// <summary>
    /// Enumerates every role through IUserManager, localized with the first language in the
    /// request's Accept-Language list.
    /// </summary>
    private ZenvoNor.Model.Role[] GetAllRoleInfo()
    {
        ZenvoNor.Model.Role[] roleArray = null;
        IUserManager userManager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
        roleArray = userManager.EnumerateRole(this.Request.UserLanguages[0]);

        return roleArray;
    }
}
