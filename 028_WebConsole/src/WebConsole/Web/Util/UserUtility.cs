using System;
using System.Collections.Generic;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The user and user group pages' lists: users, roles and role settings. A role setting's row id is the role's
    /// id, the location's id (32 digits each) and whether it is taken over ("True"/"False"), as the pages post
    /// them back in "roleids" to change them; a role not placed yet is its id alone, as the pages that add a
    /// user or group post it ("roleidsforadd", "roleids" of a new group).
    /// </summary>
    public static class UserUtility
    {
        /// <summary>Users, one row each (its id the row's): name, description.</summary>
        public static SSCTableView CreateUserListTableView(UserAccount[] users)
        {
            users = users ?? new UserAccount[0];
            List<string> rowIds = new List<string>();
            foreach (UserAccount user in users)
            {
                rowIds.Add(user.Identifier.ToString("N"));
            }
            UserListTableModel model = new UserListTableModel(2);
            model.SetObjects(users, rowIds.ToArray());
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>Roles, one row each (its id the row's), none placed yet: name, description.</summary>
        public static SSCTableView CreateRoleListTableView(Role[] roles)
        {
            roles = roles ?? new Role[0];
            List<string> rowIds = new List<string>();
            foreach (Role role in roles)
            {
                rowIds.Add(role.Identifier.ToString("N"));
            }
            RoleListTableModel model = new RoleListTableModel(2);
            model.SetObjects(roles, rowIds.ToArray());
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model);
        }

        /// <summary>Role settings, one row each: role, description, location, taken over.</summary>
        public static SSCTableView CreateRoleListTableViewForUserAndGroup(RoleSetting[] roleSettings)
        {
            RoleListTableModelForAssignedRole model = new RoleListTableModelForAssignedRole(4);
            model.SetObjects(roleSettings ?? new RoleSetting[0], GetRoleListTableRowIdForRoleSettings(roleSettings));
            return SSCUtility.CreateSSCTableView(model);
        }

        public static string[] GetRoleListTableRowIdForRoleSettings(RoleSetting[] roleSettings)
        {
            List<string> rowIds = new List<string>();
            foreach (RoleSetting setting in roleSettings ?? new RoleSetting[0])
            {
                rowIds.Add((setting.Role == null ? Guid.Empty : setting.Role.Identifier).ToString("N") + setting.LocationId.ToString("N") + setting.IsTakeOver);
            }
            return rowIds.ToArray();
        }

        /// <summary>The ids already in the page's list: its users ("userids"), else its groups ("groupIds").</summary>
        public static List<Guid> GetExistId()
        {
            HttpRequest request = HttpContext.Current.Request;
            return new List<Guid>(SSCUtility.StringToGuidArray(request["userids"] ?? request["groupIds"]));
        }

        /// <summary>The roles already in the page's list ("roleids").</summary>
        public static List<Guid> GetExistRoleId()
        {
            List<Guid> ids = new List<Guid>();
            foreach (string entry in SSCUtility.StringSplit(HttpContext.Current.Request["roleids"]))
            {
                ids.Add(SSCUtility.StringToGuid(entry.Substring(0, Math.Min(32, entry.Length))));
            }
            return ids;
        }

        /// <summary>The role settings a user or group may still take (the service's EnumerateAvailableRole).</summary>
        public static RoleSetting[] GetAllRoleSettingInfo(Guid id, string culture)
        {
            IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            return manager.EnumerateAvailableRole(id, culture);
        }

        /// <summary>A user's certification (local user, system LDAP) as text.</summary>
        public static string CertificationTypeToString(CertificationType type)
        {
            return Resources.Messages.ResourceManager.GetString("Text_User_CertificationType_" + type) ?? type.ToString();
        }

        /// <summary>Every user group.</summary>
        public static UserGroup[] GetAllUserGroup()
        {
            IUserManager manager = SSCUtility.GetManagerByType(typeof(IUserManager).Name) as IUserManager;
            return manager.EnumerateUserGroup();
        }

        /// <summary>User groups, one row each (its id the row's): name, description.</summary>
        public static SSCTableView CreateUserGroupListTableView(UserGroup[] groups)
        {
            return CreateBelongedGroupListTableView(groups);
        }

        /// <summary>The groups a user belongs to, one row each (its id the row's): name, description.</summary>
        public static SSCTableView CreateBelongedGroupListTableView(UserGroup[] groups)
        {
            BelongedGroupListTableModel model = new BelongedGroupListTableModel(2);
            model.SetObjects(groups ?? new UserGroup[0], GetUserGroupListTableRowId(groups));
            model.Sort(0, true);
            return SSCUtility.CreateSSCTableView(model);
        }

        public static string[] GetUserGroupListTableRowId(UserGroup[] groups)
        {
            List<string> rowIds = new List<string>();
            foreach (UserGroup group in groups ?? new UserGroup[0])
            {
                rowIds.Add(group.Identifier.ToString("N"));
            }
            return rowIds.ToArray();
        }

        /// <summary>User groups: name, description.</summary>
        public class BelongedGroupListTableModel : SSCTableModel
        {
            public BelongedGroupListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                UserGroup group = (UserGroup)obj;
                return SSCTableCell.CreateTextCell(column == 0 ? group.Name : group.Description);
            }
        }

        private class UserListTableModel : SSCTableModel
        {
            public UserListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                UserAccount user = (UserAccount)obj;
                return SSCTableCell.CreateTextCell(column == 0 ? user.Name : user.Description);
            }
        }

        private class RoleListTableModel : SSCTableModel
        {
            public RoleListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                Role role = (Role)obj;
                return SSCTableCell.CreateTextCell(column == 0 ? role.Name : role.Description);
            }
        }

        /// <summary>Role settings: role, description, location (its node's name in the current tree), taken over; further columns empty.</summary>
        public class RoleListTableModelForAssignedRole : SSCTableModel
        {
            public RoleListTableModelForAssignedRole(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                RoleSetting setting = (RoleSetting)obj;
                switch (column)
                {
                    case 0:
                        return SSCTableCell.CreateTextCell(setting.Role == null ? "" : setting.Role.Name);
                    case 1:
                        return SSCTableCell.CreateTextCell(setting.Role == null ? "" : setting.Role.Description);
                    case 2:
                        SSCTreeNode location = setting.LocationId == Guid.Empty ? null : SSCUtility.GetSelectTreeNode(setting.LocationId.ToString("N"));
                        return SSCTableCell.CreateTextCell(location == null ? "" : location.text);
                    case 3:
                        return SSCTableCell.CreateTextCell(setting.IsTakeOver ? Resources.Messages.Text_Yes : Resources.Messages.Text_No);
                    default:
                        return SSCTableCell.CreateTextCell("");
                }
            }
        }
    }
}
