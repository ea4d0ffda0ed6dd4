/*
 * Covers the groups resource over HTTP. It lists categories by path and reads a category's or a
 * group's details. It creates categories, tenants and groups with PUT, and deletes with DELETE,
 * including the refusal for a group in use. Setup rows go straight into the CMDB through
 * CreateGroup and DAO transactions, and some results are checked by reading groups back through
 * the DAO. Paths in replies are JSON strings whose slashes are escaped as \/, which is why the
 * expected text repeats backslashes.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The group jobs through the host over HTTP, on the groups of pvminf that the management
    /// server's stand-in changes.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class GroupTests
    {
        private readonly HostFixture host;

        public GroupTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Creates one ServerGroup and commits it at once, so the host sees it on its next request.
        /// Guid.Empty as the parent makes a top group. Callers use the returned model's Identifier
        /// as the parent of the next group.
        /// </summary>
        internal static Model.ServerGroup CreateGroup(string name, ServerGroupType type, Guid parent)
        {
            var group = new Model.ServerGroup { Name = name, Type = type, ParentGroupId = parent };
            // IndexOf('-') + 1 drops everything up to the first dash. A top name with no dash
            // gives -1 + 1 = 0, so the whole name is noted.
            if (parent == Guid.Empty)
            {
                // A top group's name holds the test's token (cat-<token>), which its other rows' names carry too.
                ZenvoNor.Tests.MadeRows.Note(name.Substring(name.IndexOf('-') + 1));
            }
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.ServerGroup>().Create(group);
                transaction.Commit();
            }
            return group;
        }

        private static Model.ServerGroup ReadGroup(Guid id)
        {
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // Read gives null for a deleted group, which the delete tests assert.
                return transaction.GetDao<Dao.ServerGroup>().Read(id);
            }
        }

        [Fact]
        public void GroupsListsEveryCategoryByItsPath()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            CreateGroup(name, ServerGroupType.Category, Guid.Empty);

            var response = host.Send("GET", "groups");

            Assert.Equal(HttpStatusCode.OK, response.Item1);
            // A top category's path starts with an escaped slash, so the expected text is
            // "\/cat-<token>".
            Assert.Contains("\"\\/" + name + "\"", response.Item3);
        }

        [Fact]
        public void CategoryDetailListsItsGroups()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var category = CreateGroup(name, ServerGroupType.Category, Guid.Empty);
            CreateGroup("sub", ServerGroupType.Category, category.Identifier);

            // Only this request passes an API version.
            var response = host.Send("GET", "groups/" + name, version: "2012-03-04");

            Assert.Equal(HttpStatusCode.OK, response.Item1);
            Assert.Contains("\"\\/" + name + "\\/sub\"", response.Item3);
        }

        [Fact]
        public void PutCreatesACategoryUnderItsParent()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            CreateGroup(name, ServerGroupType.Category, Guid.Empty);

            // A PUT at a new path under an existing category creates the group there and answers
            // 201.
            var created = host.Send("PUT", "groups/" + name + "/made", json: "{\"Type\":\"Category\"}");

            Assert.Equal(HttpStatusCode.Created, created.Item1);
            Assert.Contains("\"Type\":\"Category\"", created.Item3);
            var parent = host.Send("GET", "groups/" + name);
            Assert.Contains("\"\\/" + name + "\\/made\"", parent.Item3);
        }

        [Fact]
        public void GroupDetailListsItsHostsThatHaveAMachine()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var group = CreateGroup("grp", ServerGroupType.General, CreateGroup(name, ServerGroupType.Category, Guid.Empty).Identifier);
            // PowerStatus Off is reported as Status poweroff in the group detail.
            var machine = new Model.Machine { Name = "vm-" + name, Uuid = Guid.NewGuid(), Type = MachineType.VirtualMachine, PowerStatus = PowerStatus.Off };
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<Dao.Machine>().Create(machine);
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "running", OwnerGroupId = group.Identifier, MachineId = machine.Identifier });
                // This host definition has no MachineId, and the detail must leave it out.
                transaction.GetDao<Dao.ServerDefinition>().Create(new Model.ServerDefinition { HostName = "empty", OwnerGroupId = group.Identifier });
                transaction.Commit();
            }

            var response = host.Send("GET", "groups/" + name + "/grp");

            Assert.Equal(HttpStatusCode.OK, response.Item1);
            // A host's Path has no leading slash, unlike the category paths from GET groups.
            Assert.Contains("\"Path\":\"" + name + "\\/grp\\/running\"", response.Item3);
            Assert.Contains(machine.Uuid.ToString(), response.Item3);
            Assert.Contains("\"Status\":\"poweroff\"", response.Item3);
            Assert.DoesNotContain("empty", response.Item3);
        }

        [Fact]
        public void PutCreatesATenantOnlyAtTheTop()
        {
            string name = "tenant-" + Guid.NewGuid().ToString("N");
            ZenvoNor.Tests.MadeRows.Note(name);

            // The token is both the tenant's name and its TenantID. The second PUT tries to nest a
            // tenant under it and must get 400.
            var created = host.Send("PUT", "groups/" + name, json: "{\"Type\":\"Tenant\",\"TenantID\":\"" + name + "\"}");
            var nested = host.Send("PUT", "groups/" + name + "/inner", json: "{\"Type\":\"Tenant\",\"TenantID\":\"x\"}");

            Assert.Equal(HttpStatusCode.Created, created.Item1);
            Assert.Contains("\"TenantID\":\"" + name + "\"", created.Item3);
            Assert.Equal(HttpStatusCode.BadRequest, nested.Item1);
            Assert.Contains("Cannot create Tenant under " + name, nested.Item3);
        }

        [Fact]
        public void PutCreatesAGroupWithItsModelAndDeleteRemovesBoth()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            CreateGroup(name, ServerGroupType.Category, Guid.Empty);

            // Creating a Group also creates a model group under it, found below as web's only
            // child.
            var created = host.Send("PUT", "groups/" + name + "/web", json: "{\"Type\":\"Group\",\"MachineType\":\"VM\",\"OSType\":\"Linux\"}");

            Assert.Equal(HttpStatusCode.Created, created.Item1);
            Assert.Contains("\"MachineType\":\"VM\"", created.Item3);
            Assert.Contains("\"OSType\":\"Linux\"", created.Item3);

            // Its model is no group in use: the empty group is deleted with it.
            Model.ServerGroup web, model;
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var groups = transaction.GetDao<Dao.ServerGroup>().Enumerate().ToList();
                // Matching on the parent as well as the name pins the row to this test's category.
                web = groups.Single(g => g.Name == "web" && g.ParentGroupId == groups.Single(c => c.Name == name).Identifier);
                // Single fails unless the model is web's only child.
                model = groups.Single(g => g.ParentGroupId == web.Identifier);
            }
            Assert.Equal(HttpStatusCode.NoContent, host.Send("DELETE", "groups/" + name + "/web").Item1);
            Assert.Null(ReadGroup(web.Identifier));
            Assert.Null(ReadGroup(model.Identifier));
        }

        [Fact]
        public void DeleteGroupRemovesItAndRefusesOneInUse()
        {
            string name = "cat-" + Guid.NewGuid().ToString("N");
            var category = CreateGroup(name, ServerGroupType.Category, Guid.Empty);
            var sub = CreateGroup("sub", ServerGroupType.Category, category.Identifier);

            // A category with a child is in use, so DELETE answers 403 with this message and
            // leaves the category in place.
            var inUse = host.Send("DELETE", "groups/" + name);
            Assert.Equal(HttpStatusCode.Forbidden, inUse.Item1);
            Assert.Contains("Group is in use", inUse.Item3);

            // Deleting the empty child answers 204 and removes only that group, and its parent
            // remains.
            Assert.Equal(HttpStatusCode.NoContent, host.Send("DELETE", "groups/" + name + "/sub").Item1);
            Assert.Null(ReadGroup(sub.Identifier));
            Assert.NotNull(ReadGroup(category.Identifier));
        }
    }
}
