/*
 * Drives the user and user-group pages of the served site over HTTP with a logged-in cookie
 * container. It writes through the pages, then checks the results both in the pages' JSON answers
 * and directly through UniversalConnectorServer. That same data access also creates, looks up and
 * deletes the test's own accounts and groups. Each test makes names unique with a short GUID
 * suffix and removes what it made in a finally block, so a failed assertion still cleans up.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using Xunit;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Tests
{
    /// <summary>The user and user group pages on the served site: groups, their members and roles, a role at a resource.</summary>
    public class UserSiteTests : IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// Role ids in the "N" form, 32 hex digits without dashes, so they can be appended to
        /// another id in a query string, as the group edit does with the category id.
        /// </summary>
        private static readonly string Observer = "00000000000000000000000000000005";
        private static readonly string Operator = "00000000000000000000000000000004";
        private readonly ServedSiteFixture site;
        /// <summary>
        /// Direct data access, used beside the pages to create, read back and delete records.
        /// </summary>
        private readonly ManagementServer.UniversalConnectorServer data = new ManagementServer.UniversalConnectorServer();

        public UserSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void UserForm_OpensForAdding_WithTheRolesToChooseFrom()
        {
            string add = site.Read("Control/User/Action/AddUserAction.aspx?action=add", site.LogIn());

            Assert.Contains("\"text\":\"Observer\"", add);
        }

        [Fact]
        public void UserGroupSavedWithAUserAndARole_IsReadBackWithThem_AndAsTheUsersGroup()
        {
            CookieContainer cookies = site.LogIn();
            // The 8 hex characters make the names unique, so the lookups by name find only this
            // test's user and group.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The member is made through the page as a local user holding the Observer role, then
            // read back by name to get its id.
            site.Read("Control/User/Action/AddUserAction.aspx?action=save&actiontype=addaction&username=member-" + name + "&userpassword=pw&certificationtypecombox=LocalUser&roleidsforadd=" + Observer, cookies);
            UserAccount user = data.QueryUserAccountByName("member-" + name);
            // Declared outside the try so the finally block can pass it to its deletes.
            Guid groupId = Guid.Empty;
            try
            {
                // The group is saved with the user and the Operator role. Array.Find returns null
                // when no group has the name, so the next line then throws and the test stops
                // before the reads.
                site.Read("Control/User/Action/UserGroupSettingAction.aspx?action=save&actiontype=add&usergroupname=team-" + name + "&description=made+by+the+test&userids=" + user.Identifier.ToString("N") + "&roleids=" + Operator, cookies);
                groupId = Array.Find(data.EnumerateUserGroup(), g => g.Name == "team-" + name).Identifier;

                // A prefix ending in "action=", so each request below only appends its action and
                // that action's parameters.
                string page = "Control/User/Action/UserGroupSettingAction.aspx?id=" + groupId.ToString("N") + "&action=";
                string group = site.Read(page + "edit", cookies);
                string account = site.Read("Control/User/Action/AddUserAction.aspx?action=edit&userid=" + user.Identifier.ToString("N"), cookies);
                // The add-role list offers only roles the group does not hold yet: Operator is
                // held, so only Observer appears.
                string offered = site.Read(page + "addrole&isAddorEdit=edit", cookies);
                // Each role entry joins the role id, the location (here the category id) and the
                // take-over flag. This edit replaces Operator with Observer at the category,
                // taking over to children.
                site.Read(page + "save&actiontype=edit&description=edited&userids=" + user.Identifier.ToString("N") + "&roleids=" + Observer + site.CategoryId.ToString("N") + "True", cookies);

                Assert.Contains("\"usergroupname\":\"team-" + name + "\"", group);
                Assert.Contains("\"text\":\"member-" + name + "\"", group);
                Assert.Contains("\"text\":\"Operator\"", group);
                // The user's own edit page must list the group the user was put in.
                Assert.Contains("\"text\":\"team-" + name + "\"", account);
                Assert.Contains("\"text\":\"Observer\"", offered);
                Assert.DoesNotContain("\"text\":\"Operator\"", offered);
                // Assert.Single fails if the edit added a role setting instead of replacing the
                // group's roles.
                RoleSetting edited = Assert.Single(data.QueryUserGroup(groupId, "en-US").OwnedRoleSettings);
                Assert.Equal(new object[] { "Observer", site.CategoryId, true }, new object[] { edited.Role.Name, edited.LocationId, edited.IsTakeOver });
            }
            finally
            {
                // The user is removed first. Then, inside one transaction, the group's role
                // relations are released, its membership rows deleted and finally the group row
                // itself.
                data.DeleteUserAccount(user.Identifier);
                VirtualSiteTests.Change(t =>
                {
                    t.GetDao<ZenvoNor.ConfigurationManagement.Dao.RoleRelation>().Release(groupId);
                    foreach (string text in new[] { "DELETE FROM TBL_UserGroupRelation WHERE UserGroupId = @Id", "DELETE FROM TBL_UserGroup WHERE Identifier = @Id" })
                    {
                        // The command is bound to the connection and transaction that Change
                        // supplies, so it commits or rolls back together with the Release above.
                        using (var command = new SqlCommand(text, t.Connection, t.DbTransaction))
                        {
                            command.Parameters.AddWithValue("@Id", groupId);
                            command.ExecuteNonQuery();
                        }
                    }
                });
            }
        }

        [Fact]
        public void RoleGivenAtAResource_IsChangedThere_ByThePrivilegeEditor()
        {
            string name = "resource-role-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The account starts with the Observer role, given by id.
            data.CreateUserAccount(new UserAccount { Name = name, Password = "pw" }, new Guid(Observer));
            Guid userId = data.QueryUserAccountByName(name).Identifier;
            string page = "Control/User/Action/AddUserAction.aspx?userid=" + userId.ToString("N") + "&action=";
            string category = site.CategoryId.ToString("N");
            CookieContainer cookies = site.LogIn();
            try
            {
                // roleids, locationIds and istakeovers are parallel comma lists matched by
                // position. They give Observer at the Guid.Empty location taking over (1), and
                // Observer at the category not taking over (0); a role entry with a location has
                // the category id appended to the role id.
                site.Read(page + "save&actiontype=editaction&roleids=" + Observer + "," + Observer + category + "&locationIds=" + Guid.Empty.ToString("N") + "," + category + "&istakeovers=1,0", cookies);
                // At the category, the selected Observer setting is changed to Operator.
                // childrencheckbox=on makes the setting take over to children, which the assertion
                // on IsTakeOver checks.
                string changed = site.Read(page + "editprivilegeAction&locationid=" + category + "&selectedroleinfo=" + Observer + "&rolelistcombox=" + Operator + ",ForSystem,&childrencheckbox=on", cookies);

                // The answer lists both roles: Operator now at the category, and Observer still at
                // the other location.
                Assert.Contains("\"text\":\"Operator\"", changed);
                Assert.Contains("\"text\":\"Observer\"", changed);
                // Picks out the setting at the category from all of the user's role settings.
                RoleSetting atCategory = Array.Find(data.EnumerateRoleSettingByUserId(userId, "en-US"), s => s.LocationId == site.CategoryId);
                Assert.Equal("Operator", atCategory.Role.Name);
                Assert.True(atCategory.IsTakeOver);
            }
            finally
            {
                data.DeleteUserAccount(userId);
            }
        }
    }
}
