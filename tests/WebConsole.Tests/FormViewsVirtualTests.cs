/*
 * Checks the virtual pages of the served site with a logged-in cookie container. One test looks
 * for the field names that each form's action reads. The other tests make a VM through
 * VirtualSiteTests, drive its pages in the order a user would, and check both the answers and the
 * stored data. Every row a test makes is removed in a finally block, so a failed request or
 * assertion still cleans up. The datastore test writes its relation row with plain SQL on the same
 * connection and transaction as the DAO call, so the two commit together.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>The virtual views' forms on the served site: the fields their actions read, and the VM server's datastore link.</summary>
    public class FormViewsVirtualTests : FormViewsTests
    {
        public FormViewsVirtualTests(ServedSiteFixture site) : base(site)
        {
        }

        [Fact]
        public void VirtualViews_HoldTheFieldsTheirActionsRead()
        {
            CookieContainer cookies = LogIn();
            // Each name is a field or action the edit page must carry for its action to read it.
            Holds("Virtual/VMEdit.aspx", cookies, "submit", "vmname", "costvalue", "cpunumber", "cpulimit", "cpureservation", "cpusharevaluemanually", "memorysize", "memorylimit",
                "memoryreservation", "memorysharevaluemanually", "machinetype", "systemdisksize", "checkbox-issystemdiskindependent", "networkconnectstatus", "networkdeletedinfo", "networkstatuschanged");
            Holds("Virtual/CreateImage.aspx", cookies, "createimage", "imagename", "vmserverlistcombox", "vmfslistcombox", "updatevmfslist", "snapshotName", "defaultimagecheckbox", "vmmode", "fixedreplica", "updatepassword", "password", "update");
            Holds("Virtual/VMImport.aspx", cookies, "nextstep", "importfile", "file", "vmimport", "vmname", "costvalue", "cpunumber", "memorysize", "systemdisksize", "systemdisktag", "systemDiskTagFlag");
            Holds("Virtual/VMServerDetail.aspx", cookies, "vmId", "delete", "vmid", "deletedisk", "deleteTemplate", "templatesToBeDelete", "luntagedit", "editLunId", "tagName", "maxRow",
                "addportgroup", "editportgroup", "deleteportgroup", "portGroupsToBeDeleted", "portgroupname", "vlancombobox", "vlanid", "vlanIdentifier", "vlanAndSwitchId", "isShowPortGroup", "showprivatevlan");
            Holds("Virtual/DataCenterDetail.aspx", cookies, "startup", "deletevms", "reconnect", "refreshMachine", "updateResourceInfo", "maxPageSize", "deleteSelectedTemplate", "selectedTemplateId");
            Holds("Virtual/VMServerMove.aspx", cookies, "move", "parentid");
            Holds("Virtual/VXLANScopeDetail.aspx", cookies, "addVXLAN", "addname", "addDestination", "deleteVXLAN", "rowsid", "vxlanpagesize");
            Holds("VirtualSummary.aspx", cookies, "manageESXi", "manageHyperV", "manageKvm", "type");
        }

        /// <summary>
        /// The snapshot views as the VM's page opens them: the take form (its action given by the manager's Take snapshot) lists the VM
        /// and takes its snapshot (it sent no VM), the manager shows the snapshots with its page sizes (it ran no show), reverts to one and deletes one;
        /// a snapshot's edit icon opens the edit form with its description (it gave the row's position), whose Save renames it and sets its description.
        /// </summary>
        [Fact]
        public void SnapshotViewsOfAVM_TakeListRevertDeleteAndEditItsSnapshots()
        {
            // The VM is named with the first 8 hex characters of a fresh Guid, so each run has its
            // own name.
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            string id = vm.Identifier.ToString("N");
            try
            {
                CookieContainer cookies = LogIn();
                // take ends in "&action=", so each later use appends only the action and its
                // parameters.
                string take = Opening("Virtual/SnapshotSetting.aspx", id, cookies) + "&action=";
                Assert.Contains("\"name\":\"" + vm.Name + "\"", Read(take + "showfortake", cookies));
                // Two snapshots are taken, the second without a description, so one can be deleted
                // and the other edited.
                Read(take + "take&snapshotname=snap-1&description=first", cookies);
                Read(take + "take&snapshotname=snap-2", cookies);
                // The manager's URL carries action=show, and the revert and delete calls below
                // replace only that part.
                string manager = Opening("Virtual/SnapshotManager.aspx", id, cookies);
                string shown = Read(manager, cookies);
                // Reverting to snap-1 makes it the current snapshot, which the Current assertion
                // checks after the rename.
                Read(manager.Replace("action=show", "action=revert") + "&snapshotname=snap-1", cookies);
                string deleted = Read(manager.Replace("action=show", "action=delete") + "&snapshotname=snap-2", cookies);
                // After the delete, the first openSnapshotEditPage argument is whatever the page
                // passes for snap-1's row. That value is sent back unchanged as snapshotname and
                // oldname.
                string edited = Regex.Match(deleted, @"openSnapshotEditPage\('([^']*)'\)").Groups[1].Value;
                string opened = Read(take + "showforedit&snapshotname=" + edited, cookies);
                // Renames the snapshot the edit link named to snap-3 and replaces its description.
                Read(take + "edit&oldname=" + edited + "&snapshotname=snap-3&description=second", cookies);

                Assert.Contains("snapshotpagesizescombobox", shown);
                Assert.Contains("snap-2", shown);
                Assert.DoesNotContain("snap-2", deleted);
                Assert.Contains("\"description\":\"first\"", opened);
                // After the delete, only the reverted snapshot remains, so exactly one row is
                // expected.
                Snapshot saved = Assert.Single(data.EnumerateSnapshotByMachineId(vm.Identifier));
                Assert.True(saved.Current);
                Assert.Equal("snap-3", saved.Name);
                Assert.Equal("second", saved.Description);
            }
            finally
            {
                VirtualSiteTests.DeleteVM(vm);
            }
        }

        [Fact]
        public void DatastoreLinkOfAVMServer_OpensTheDatastoresDetail()
        {
            // A VM server of a vCenter's datacenter (see VirtualSiteTests.CreateVM) that holds the datastore.
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            // This is the VM server machine that hosts the VM. The datastore is attached to it,
            // not to the VM.
            Guid vms = new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(vm.Identifier).Machine.Identifier;
            // 1 << 20 gives a size of 1048576.
            var datastore = new DiskPartition { Name = "ds-" + Guid.NewGuid().ToString("N"), Type = DiskType.DataStore, Size = 1 << 20 };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                // The command runs on the transaction's own connection and DbTransaction, so the
                // relation row commits or rolls back together with the partition created just
                // above.
                using (var command = new SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (@Id, @Partition, @Machine)", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                    command.Parameters.AddWithValue("@Partition", datastore.Identifier);
                    command.Parameters.AddWithValue("@Machine", vms);
                    command.ExecuteNonQuery();
                }
            });
            try
            {
                CookieContainer cookies = LogIn();
                string page = Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vms.ToString("N"), cookies);
                // The datastore's link as the VM server page's datastore table gives it: its page, its action and their parameters.
                Match link = Regex.Match(page, @"openSettingView\('(Virtual/DatastoreDetail\.aspx)','([^']+)',\{parameters:\{id:'(\w+)',action:'show',datastoreId:'(\w+)'\}");
                // The page text is used as the failure message, so a missing link shows what the
                // site served.
                Assert.True(link.Success, page);

                // Calls the action with exactly the parameters the link carried.
                string detail = Read(link.Groups[2].Value + "?action=show&id=" + link.Groups[3].Value + "&datastoreId=" + link.Groups[4].Value, cookies);

                Assert.Contains("\"name\":\"" + datastore.Name + "\"", detail);
                // The detail page itself must hold the name field that the action's answer fills.
                Assert.Contains("data-key=\"name\"", Read(link.Groups[1].Value, cookies));
            }
            finally
            {
                VirtualSiteTests.Change(t =>
                {
                    // The relation rows naming the partition are deleted first, then the
                    // partition.
                    using (var command = new SqlCommand("DELETE FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", datastore.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<Dao.DiskPartition>().Delete(datastore.Identifier);
                });
                VirtualSiteTests.DeleteVM(vm);
            }
        }
    }
}
