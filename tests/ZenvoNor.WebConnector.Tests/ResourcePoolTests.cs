/*
 * Drives the shared host over HTTP to make a root resource pool of a VM-server group and give it
 * to a tenant group. It checks that the first PUT answers Created and later PUTs to the same path
 * answer OK. It checks that GET shows each vCPU change and that a pool given no Group lists none.
 * It then writes a LUN of a server in that group straight into the database, and checks that GET
 * lists it while the answer to a PUT has empty Resources. The finally block removes what the test
 * made whether or not an assertion failed.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Tests;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>Root resource pools made, read and changed by their path through the host over HTTP.</summary>
    [Collection(HostCollection.Name)]
    public class ResourcePoolTests
    {
        /// <summary>
        /// Comes from the collection, so the same host and its database serve every test class in
        /// that collection.
        /// </summary>
        private readonly HostFixture host;

        public ResourcePoolTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void ARootPoolOfAGroupOfVMServersIsMadeReadAndChanged()
        {
            // The GUID in "N" form is 32 hex digits without dashes, so names stay unique in the
            // shared database and fit a URL path segment.
            string name = "rp-" + Guid.NewGuid().ToString("N");
            host.Send("PUT", "groups/" + name, json: "{\"Type\":\"Category\"}");
            // The VM-server group is made under the category, so the category has to exist first.
            host.Send("PUT", "groups/" + name + "/vms", json: "{\"Type\":\"Group\",\"MachineType\":\"VMServer\",\"OSType\":\"Linux\"}");
            // The tenant group's TenantID reuses the test's name, which keeps it unique as well.
            host.Send("PUT", "groups/" + name + "-ten", json: "{\"Type\":\"Tenant\",\"TenantID\":\"" + name + "\"}");
            // The later Replace calls depend on these exact substrings. If the spelling here
            // changes, Replace finds nothing and the old body is sent again.
            string body = "{\"ParentGroup\":\"" + name + "/vms\",\"Type\":\"Dedicated\",\"vCPU\":{\"Type\":\"PerCore\",\"Value\":8},\"Group\":\"" + name + "-ten\"}";
            try
            {
                // Send answers with a tuple: Item1 is the status and Item3 is the body.
                var created = host.Send("PUT", "resourcepools/" + name, json: body);
                Assert.Equal(HttpStatusCode.Created, created.Item1);
                // The expected text holds "\/" because the answer's JSON escapes the slash that
                // starts the group's path.
                Assert.Contains("\"Groups\":[\"\\/" + name + "-ten\"]", created.Item3);
                Assert.Contains("\"Groups\":[\"\\/" + name + "-ten\"]", host.Send("GET", "resourcepools/" + name).Item3);
                // The same path a second time updates the pool, so the status is OK and not
                // Created.
                Assert.Equal(HttpStatusCode.OK, host.Send("PUT", "resourcepools/" + name, json: body.Replace("\"Value\":8", "\"Value\":4")).Item1);
                Assert.Contains("\"vCPU\":{\"Type\":\"PerCore\",\"Value\":4}", host.Send("GET", "resourcepools/" + name).Item3);
                Assert.Equal(HttpStatusCode.OK, host.Send("PUT", "resourcepools/" + name, json: body.Replace("{\"Type\":\"PerCore\",\"Value\":8}", "{\"Type\":\"Speed\",\"Value\":3000}")).Item1);
                Assert.Contains("\"vCPU\":{\"Type\":\"Speed\",\"Value\":3000}", host.Send("GET", "resourcepools/" + name).Item3);

                // A pool given to no group is still its group of VM servers' own.
                var shared = host.Send("PUT", "resourcepools/" + name + "-shared", json: "{\"ParentGroup\":\"" + name + "/vms\",\"Type\":\"Shared\",\"vCPU\":{\"Type\":\"PerCore\",\"Value\":8}}");
                Assert.Equal(HttpStatusCode.Created, shared.Item1);
                Assert.Contains("\"Groups\":[]", host.Send("GET", "resourcepools/" + name + "-shared").Item3);

                // A LUN of a VM server of the pool's group is among the resources that a GET shows; the PUT's answer leaves them out.
                using (Transaction tr = Cmdb.Default.GetTransaction())
                {
                    Guid vms = tr.GetDao<Dao.ServerGroup>().Enumerate().Single(g => g.Name == name).Identifier;
                    // Looks up by ParentGroupId to find the VM-server group, the only child made
                    // under the category. Single throws if there is none or more than one.
                    vms = tr.GetDao<Dao.ServerGroup>().Enumerate().Single(g => g.ParentGroupId == vms).Identifier;
                    var lun = new Model.DiskPartition { Name = "lun-" + name, Size = 10240, Type = DiskType.Rdm, DiskVolumeId = Guid.NewGuid() };
                    tr.GetDao<Dao.DiskPartition>().Create(lun);
                    var definition = new Model.ServerDefinition { HostName = "lun-" + name, MachineId = Guid.NewGuid(), OwnerGroupId = vms };
                    tr.GetDao<Dao.ServerDefinition>().Create(definition);
                    // Runs on the transaction's own connection and transaction, so the relation
                    // row is committed together with the partition and server rows.
                    using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (NEWID(), @Partition, @Machine)", tr.Connection, tr.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Partition", lun.Identifier);
                        command.Parameters.AddWithValue("@Machine", definition.MachineId);
                        command.ExecuteNonQuery();
                    }
                    // The rows are committed before the GET, so the host's own connection can see
                    // them.
                    tr.Commit();
                }
                Assert.Contains("\"Name\":\"LUN\"", host.Send("GET", "resourcepools/" + name).Item3);
                Assert.Contains("\"Resources\":[]", host.Send("PUT", "resourcepools/" + name, json: body).Item3);
            }
            finally
            {
                // The noted rows are deleted first. The DELETE requests follow, children before
                // parents, and their statuses are not checked.
                MadeRows.Note(name);
                MadeRows.DeleteNoted();
                host.Send("DELETE", "resourcepools/" + name + "-shared");
                host.Send("DELETE", "resourcepools/" + name);
                host.Send("DELETE", "groups/" + name + "/vms");
                host.Send("DELETE", "groups/" + name);
                host.Send("DELETE", "groups/" + name + "-ten");
            }
        }
    }
}
