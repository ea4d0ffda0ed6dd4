/*
 * Exercises the virtual and storage action pages end to end. Each test writes its fixtures into
 * the configuration store, logs in to the served site, drives a page through its action query
 * parameters and asserts on the JSON or HTML it returns. Change commits each batch of writes on
 * its own before the site is asked about it. Hold and Relate insert relation rows with plain SQL
 * in the same transaction. CreateVM and CreateHostBesideVMServer build whole object chains and
 * hand back the piece a test needs, and DeleteVM, DeleteVMServer or closures registered in made
 * tear them down.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// The virtual and storage pages on the served site, on VM servers, datastores and arrays of
    /// pvminf made through the Dao layer: a category with a general group (host h1) and a VM
    /// server group whose host runs a VM server with the datastore "ds 1"; a datastore's and an image's
    /// settings; a disk array added.
    /// </summary>
    public class VirtualSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public VirtualSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Runs the change in a unit of work of its own (outside the site's ambient transaction).</summary>
        internal static void Change(Action<ZenvoNor.ConfigurationManagement.Transaction> change)
        {
            // Suppress detaches this block from any ambient transaction, so the commit is final
            // when Change returns. If change throws, Commit is skipped and the using blocks
            // dispose the transaction uncommitted.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (var transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                change(transaction);
                transaction.Commit();
            }
        }

        /// <summary>Relates the partition to the machine that holds it (TBL_DiskPartitionRelation).</summary>
        private static void Hold(ZenvoNor.ConfigurationManagement.Transaction transaction, DiskPartition partition, Machine machine)
        {
            // Runs on the caller's connection and DbTransaction, so the row commits together with
            // the DAO writes of the same Change. Each call adds a new row with a fresh identifier.
            using (var command = new SqlCommand("INSERT INTO TBL_DiskPartitionRelation (Identifier, DiskPartitionId, TargetId) VALUES (@Id, @Partition, @Machine)", transaction.Connection, transaction.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                command.Parameters.AddWithValue("@Partition", partition.Identifier);
                command.Parameters.AddWithValue("@Machine", machine.Identifier);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The host h1 of a general group beside a VM server group whose VM server holds "ds 1".</summary>
        private ServerDefinition CreateHostBesideVMServer()
        {
            // host and delete are assigned inside the Change lambda and read after it. Change runs
            // the lambda before it returns, so both are set by then.
            ServerDefinition host = null;
            Action delete = null;
            Change(t =>
            {
                var category = new ServerGroup { Name = "category-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.Category };
                t.GetDao<Dao.ServerGroup>().Create(category);
                var vmServers = new ServerGroup { Name = "vms", Type = ServerGroupType.VMServer, ParentGroupId = category.Identifier };
                var group = new ServerGroup { Name = "web", Type = ServerGroupType.General, ParentGroupId = category.Identifier };
                t.GetDao<Dao.ServerGroup>().Create(vmServers);
                t.GetDao<Dao.ServerGroup>().Create(group);
                var vms = new Machine { Name = "esx-" + Guid.NewGuid().ToString("N"), Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                t.GetDao<Dao.Machine>().Create(vms);
                // The VM server's definition esx1 sits in the vms group and is tied to the machine
                // by MachineId. It is read back below so the cleanup can delete it along with h1.
                t.GetDao<Dao.ServerDefinition>().Create(new ServerDefinition { HostName = "esx1", OwnerGroupId = vmServers.Identifier, MachineId = vms.Identifier });
                // Held by the VM server's machine through Hold. The datastore tests name it ds 1
                // and send it as ds+1 in a query.
                var datastore = new DiskPartition { Name = "ds 1", Type = DiskType.DataStore, Size = 1 << 20 };
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                Hold(t, datastore, vms);
                host = new ServerDefinition { HostName = "h1", OwnerGroupId = group.Identifier };
                t.GetDao<Dao.ServerDefinition>().Create(host);
                // hosts[0] is h1. The second entry is the esx1 definition, found through the VM
                // server's machine.
                ServerDefinition[] hosts = { host, t.GetDao<Dao.ServerDefinition>().Read(vms) };
                // Built inside the Change so it captures the very objects created here. Nothing in
                // it runs now; it is only registered in made.
                delete = () =>
                {
                    Change(d =>
                    {
                        // Removes the datastore settings stored for h1 (enumerated from hosts[0])
                        // first, then both server definitions, then the datastore partition, all
                        // in one Change.
                        d.GetDao<Dao.DatastoreSetting>().Delete(d.GetDao<Dao.DatastoreSetting>().Enumerate(hosts[0]).ToList());
                        Array.ForEach(hosts, h => d.GetDao<Dao.ServerDefinition>().Delete(h));
                        d.GetDao<Dao.DiskPartition>().Delete(datastore.Identifier);
                    });
                    // The machine and the groups are removed through the server class after that
                    // Change has committed. Groups go child first: group and vmServers before
                    // their parent category.
                    var data = new ManagementServer.UniversalConnectorServer();
                    data.DeleteMachine(new[] { vms.Identifier });
                    Array.ForEach(new[] { group, vmServers, category }, g => data.DeleteGroup(g.Identifier));
                };
            });
            // Reached only after the Change has committed. A failing Change throws before this
            // line and registers nothing.
            made.Add(delete);
            return host;
        }

        /// <summary>Relates the target to the upper element in TBL_&lt;relation&gt;Relation.</summary>
        internal static void Relate(ZenvoNor.ConfigurationManagement.Transaction transaction, string relation, Guid upperId, Guid targetId)
        {
            // relation goes into both the table name and the column name: "PhysicalGroup" gives
            // TBL_PhysicalGroupRelation with the column PhysicalGroupId. Only the three values are
            // parameters, and the callers here pass fixed words.
            using (var command = new SqlCommand(string.Format("INSERT INTO TBL_{0}Relation (Identifier, {0}Id, TargetId) VALUES (@Id, @Upper, @Target)", relation), transaction.Connection, transaction.DbTransaction))
            {
                command.Parameters.AddWithValue("@Id", Guid.NewGuid());
                command.Parameters.AddWithValue("@Upper", upperId);
                command.Parameters.AddWithValue("@Target", targetId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A VMware VM on an ESXi server (with its manager, reached as esx-name) of a vCenter's datacenter.</summary>
        internal static Machine CreateVM(string name)
        {
            Machine vm = null;
            Change(t =>
            {
                // The chain is VirtualCenter manager, datacenter, VM server machine, VM, linked by
                // the three Relate calls below. Every name carries the same suffix, so
                // DeleteVMServer can find the managers again by host name.
                var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
                t.GetDao<Dao.Manager>().Create(vcenter);
                var datacenter = new PhysicalGroup { Name = "dc-" + name, Type = PhysicalGroupType.Datacenter };
                t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                var vms = new Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
                vm = new Machine { Name = "vm-" + name, Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed, Uuid = Guid.NewGuid() };
                t.GetDao<Dao.Machine>().Create(vms);
                t.GetDao<Dao.Machine>().Create(vm);
                // This Esx manager is installed on the VM server machine. Its HostName esx-name is
                // what ConsoleInfo_OfAVM_IsThatOfItsVMServersManager expects for the VM, and what
                // DeleteVMServer matches on.
                t.GetDao<Dao.Manager>().Create(new Manager { Type = ManagerType.Esx, HostName = "esx-" + name, PortNo = 443, UserId = "root", InstalledMachineId = vms.Identifier });
                Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                Relate(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier);
                Relate(t, "Machine", vms.Identifier, vm.Identifier);
            });
            return vm;
        }

        /// <summary>Deletes what CreateVM made: the VM's VM server (see DeleteVMServer).</summary>
        internal static void DeleteVM(Machine vm)
        {
            // Recovers the name by dropping the vm- prefix. A VM named vm-1a2b3c4d gives 1a2b3c4d,
            // so the managers matched are esx-1a2b3c4d and vc-1a2b3c4d.
            DeleteVMServer(new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(vm.Identifier).Machine.Identifier, vm.Name.Substring("vm-".Length));
        }

        /// <summary>
        /// Deletes a VM server that a test made by the name, with the VMs it holds (those the test's jobs made too) and their
        /// jobs and profiles, its datacenters, its manager esx-name and the vCenter vc-name.
        /// </summary>
        internal static void DeleteVMServer(Guid vmServerId, string name)
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // The VM ids are read before anything is deleted. The one array then serves the
            // histories, the profiles and the machines alike.
            Guid[] vms = data.EnumerateMachineByVMServerMachineId(vmServerId).Select(m => m.Identifier).ToArray();
            Change(t =>
            {
                // Histories and profiles that point at the VMs are removed and committed before
                // the machines themselves go. ReadByTargetId can give null for a VM with no
                // profile, and those nulls are filtered out.
                t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => vms.Contains(e.TargetId)).ToList());
                t.GetDao<Dao.MachineProfile>().Delete(vms.Select(id => t.GetDao<Dao.MachineProfile>().ReadByTargetId(id)).Where(profile => profile != null).ToList());
            });
            data.DeleteMachine(vms);
            // The server's datacenters are deleted after its VMs and before the VM server machine
            // itself.
            foreach (PhysicalGroup datacenter in data.EnumerateResourceByMachineId(vmServerId))
            {
                data.DeleteResource(datacenter.Identifier);
            }
            data.DeleteMachine(new[] { vmServerId });
            // Managers are matched only by host name, esx-name or vc-name, so both the Esx manager
            // and the VirtualCenter manager of a CreateVM chain are removed.
            foreach (Manager manager in data.EnumerateManager().Where(m => m.HostName == "esx-" + name || m.HostName == "vc-" + name))
            {
                data.DeleteManager(manager.Identifier);
            }
        }

        [Fact]
        public void SnapshotTakenByItsPage_IsListedByTheManager_UntilDeletedThere()
        {
            // An 8-character suffix from a fresh Guid keeps the names of this run apart from any
            // other run.
            Machine vm = CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            // Cleanup is registered before any request, so it is already in made if a read below
            // fails.
            made.Add(() => DeleteVM(vm));
            CookieContainer cookies = site.LogIn();
            string manager = "Virtual/Action/SnapshotManagerAction.aspx?id=" + vm.Identifier.ToString("N");

            // The three requests run in order on one session: take, then list, then delete. Spaces
            // in the description travel as + in the query.
            site.Read("Virtual/Action/SnapshotSettingAction.aspx?action=take&vmidlist=" + vm.Identifier.ToString("N") + "&snapshotname=before-patch&description=made+by+the+test", cookies);
            string listed = site.Read(manager + "&action=list", cookies);
            string deleted = site.Read(manager + "&action=delete&snapshotname=before-patch", cookies);

            Assert.Contains("before-patch", listed);
            // The delete answer must be a snapshot list that no longer holds before-patch, so it
            // is the list as refreshed after the deletion.
            Assert.DoesNotContain("before-patch", deleted);
            Assert.Contains("snapshotlist", deleted);
        }

        [Fact]
        public void ConsoleInfo_OfAVM_IsThatOfItsVMServersManager()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = CreateVM(name);
            made.Add(() => DeleteVM(vm));

            // The answer is JSON. The host it names is the Esx manager that CreateVM installed on
            // the VM's server, not the VM itself.
            string answer = site.Read("Common/ConsolePageAction/MachineConsoleAction.aspx?action=getconsoleinfo&id=" + vm.Identifier.ToString("N"), site.LogIn());

            Assert.Contains("\"Type\":\"VMwareMks\"", answer);
            Assert.Contains("\"HostName\":\"esx-" + name + "\"", answer);
            Assert.Contains("\"MachineName\":\"vm-" + name + "\"", answer);
        }

        [Fact]
        public void DiskVolumeCreatedByItsPage_IsInTheArraysTopologyTree()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The array's names share the suffix, so the volume web-suffix and its history entry
            // arrayname:web-suffix can be found again in cleanup.
            DiskArray array = new DiskArray { Name = "istorage-" + name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
            StoragePool pool = null;
            Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                // PoolId 0001 reappears at the end of the storagepoolortagcombobox value that the
                // create request sends.
                pool = new StoragePool { DiskArrayId = array.Identifier, PoolId = "0001", Name = "pool1", Size = 8192 };
                t.GetDao<Dao.StoragePool>().Create(pool);
            });
            made.Add(() => Change(t =>
            {
                // Cleanup order: the creation's event histories first, then every volume of the
                // array, then the pool, then the array.
                t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => e.TargetInformation == array.Name + ":web-" + name).ToList());
                t.GetDao<Dao.DiskVolume>().Delete(t.GetDao<Dao.DiskVolume>().Enumerate(array));
                t.GetDao<Dao.StoragePool>().Delete(pool.Identifier);
                t.GetDao<Dao.DiskArray>().Delete(array.Identifier);
            }));
            CookieContainer cookies = site.LogIn();
            string id = array.Identifier.ToString("N");

            // The dialog's show request comes before createvolume on the same session.
            site.Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?action=show&parentId=" + id, cookies);
            // storagepoolortagcombobox joins poolname_, the pool's identifier in N format and its
            // PoolId, giving poolname_<32 hex digits>_0001. volumesize is 2.
            site.Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?action=createvolume&id=" + id + "&diskarraytype=iStorage&volumename=web-" + name
                + "&volumesize=2&ostypelistcombobox=lx&storagepoolortagcombobox=poolname_" + pool.Identifier.ToString("N") + "_0001", cookies);
            string tree = site.Read("Resource/Storage/Action/DiskArrayDetailAction.aspx?action=treetopology&id=" + id, cookies);

            Assert.Contains("web-" + name, tree);
            Assert.Contains("pool1", tree);
        }

        [Fact]
        public void HostDatastoreSetting_StoredByThePage_IsReadBackByIt_OpenedFromItsRow()
        {
            ServerDefinition host = CreateHostBesideVMServer();
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/GroupTabAction/HostDatastoreSettingAction.aspx?id=" + host.Identifier.ToString("N");

            // ds+1 is the form-encoded datastore name ds 1. Priority 3 comes back in the opened
            // page as the selected option datastorepriority03.
            string listed = site.Read(page + "&action=submitSetting&datastoreName=ds+1&priority=3&destinationvmset=true", cookies);
            // The host's datastore tab, opened for the host's node: a row's setting link names the row, whose name cell
            // (URL-encoded) the script sends as diskname.
            string tab = site.Read(page + "&action=showForDatastore&machineId=" + host.Identifier.ToString("N"), cookies);
            Assert.Contains("openDatastoreSetting( 'datastoretable_row_0')", tab);
            // The lazy .*? takes the displayValue nearest after row 0's rowId, which is row 0's
            // name cell. Uri.EscapeDataString then sends a space as %20, and the opened page must
            // answer with ds 1.
            string name = System.Text.RegularExpressions.Regex.Match(tab, "\"rowId\":\"datastoretable_row_0\".*?\"displayValue\":\"([^\"]*)\"").Groups[1].Value;
            string opened = site.Read(page + "&action=openSettingPage&diskname=" + Uri.EscapeDataString(name), cookies);

            Assert.Contains("ds 1", listed);
            Assert.Contains("\"hostId\":\"" + host.Identifier.ToString("N") + "\"", tab);
            Assert.Contains("\"datastorename\":\"ds 1\"", opened);
            Assert.Contains("\"destinationvmset\":true", opened);
            Assert.Contains("\"selected\":true,\"id\":\"datastorepriority03\"", opened);
        }

        /// <summary>The host's setting of a checked datastore row, deleted by the row's URL-encoded name, leaves the datastore to its default.</summary>
        [Fact]
        public void HostDatastoreSetting_DeletedByTheRowsName_LeavesTheDefault()
        {
            ServerDefinition host = CreateHostBesideVMServer();
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/GroupTabAction/HostDatastoreSettingAction.aspx?id=" + host.Identifier.ToString("N");

            // submitSetting answers with the datastore table, so the row's name comes from that
            // answer instead of a second request.
            string set = site.Read(page + "&action=submitSetting&datastoreName=ds+1&priority=3&destinationvmset=true", cookies);
            string name = System.Text.RegularExpressions.Regex.Match(set, "\"rowId\":\"datastoretable_row_0\".*?\"displayValue\":\"([^\"]*)\"").Groups[1].Value;
            // The delete action takes the row names in disknames, URL-encoded like the row's name
            // cell.
            string deleted = site.Read(page + "&action=destorySetting&disknames=" + Uri.EscapeDataString(name), cookies);

            Assert.Contains("\"text\":\"Host\"", set);
            // After deletion the table still lists ds 1, but no longer carries the Host setting
            // text.
            Assert.DoesNotContain("\"text\":\"Host\"", deleted);
            Assert.Contains("ds 1", deleted);
        }

        [Fact]
        public void DatastoreSettingOfAVMServersDatastore_IsSavedAndReadBackByItsPage()
        {
            // Makes a bare VM server and datastore with no groups, and cleans them up in its own
            // finally instead of through made.
            var vms = new Machine { Name = "esx-" + Guid.NewGuid().ToString("N"), Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            var datastore = new DiskPartition { Name = "ds-" + Guid.NewGuid().ToString("N"), Type = DiskType.DataStore, Size = 1 << 20 };
            Change(t =>
            {
                t.GetDao<Dao.Machine>().Create(vms);
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                Hold(t, datastore, vms);
            });
            CookieContainer cookies = site.LogIn();
            // As the VM server's datastore table links it.
            string page = "Virtual/Action/DatastoreSettingAction.aspx?id=" + vms.Identifier.ToString("N") + "&datastoreId=" + datastore.Identifier.ToString("N") + "&action=";
            try
            {
                // Saves capacity 512, utilization 80, tag gold and default directory vms. show
                // must then return the datastore's name, maxutilization 80 and tags gold.
                site.Read(page + "save&capacityvalue=512&maxunilization=80&tag=gold&defaultDirectoryValue=vms", cookies);
                string shown = site.Read(page + "show", cookies);

                Assert.Contains("\"name\":\"" + datastore.Name + "\"", shown);
                Assert.Contains("\"maxutilization\":80", shown);
                Assert.Contains("\"tags\":\"gold\"", shown);
            }
            finally
            {
                // Runs whether or not the asserts pass. It deletes the tag saved by the page, then
                // the relation rows Hold inserted, then the partition and the machine.
                Change(t =>
                {
                    t.GetDao<Dao.Tag>().Delete(datastore.Identifier);
                    using (var command = new SqlCommand("DELETE FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", datastore.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<Dao.DiskPartition>().Delete(datastore.Identifier);
                    t.GetDao<Dao.Machine>().Delete(vms);
                });
            }
        }

        [Fact]
        public void ImageSetting_ShowsTheImageWithTheTemplateItIsOf()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // A template scenario with one image stored at ds1. The show request passes both the
            // image's id and the template's.
            var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template | ScenarioType.FullClone };
            ScenarioImage image = null;
            Change(t =>
            {
                t.GetDao<Dao.Scenario>().Create(template);
                image = new ScenarioImage { Name = "img-" + name, ScenarioId = template.Identifier, Location = "ds1" };
                t.GetDao<Dao.ScenarioImage>().Create(image);
            });
            // As the template's image table opens it: the image, and the template whose detail is shown.
            string shown = site.Read("Virtual/Action/ImageSettingAction.aspx?action=show&id=" + image.Identifier.ToString("N") + "&templateId=" + template.Identifier.ToString("N"), site.LogIn());
            // Cleanup runs right after the read and before the asserts, so a failing assert leaves
            // no image or template behind.
            Change(t =>
            {
                t.GetDao<Dao.ScenarioImage>().Delete(image.Identifier);
                t.GetDao<Dao.Scenario>().Delete(template.Identifier);
            });

            Assert.Contains("\"ImageName\":\"img-" + name + "\"", shown);
            Assert.Contains("\"TemplateName\":\"tpl-" + name + "\"", shown);
        }

        [Fact]
        public void DiskArrayAddedByItsPage_StandsUnderTheResourceTreesStorageNode()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            Guid managerId = Guid.NewGuid();
            // The manager is created with a chosen id so it can be deleted by that id after the
            // add.
            data.CreateManager(new Manager { Type = ManagerType.Clarix, HostName = "clarix-" + managerId.ToString("N") }, managerId);
            // Each of the last two octets is from 1 to 254, because Random.Next excludes its upper
            // bound. This address is how the added array is found again.
            string address = "10.26." + new Random().Next(1, 255) + "." + new Random().Next(1, 255);
            CookieContainer cookies = site.LogIn();
            // The session is switched to the Resource perspective and its tree refreshed before
            // the add, whose answer carries the resource tree's root node.
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Resource", cookies);
            site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);

            string answer = site.Read("Resource/Storage/Action/DiskArrayEditAction.aspx?action=add&managerType=CLARiX&username=admin&password=pw&scope=0&ipaddress=" + address, cookies);
            // IpAddress is compared as a string. Assert.Single below requires that exactly one
            // array got this address.
            Guid[] added = data.EnumerateDiskArray().Where(a => address.Equals(Convert.ToString(a.IpAddress))).Select(a => a.Identifier).ToArray();
            // The arrays and the manager are deleted before the asserts, so a failing assert
            // leaves neither behind.
            data.DeleteDiskArray(added);
            data.DeleteManager(managerId);

            // new Guid(2, 0, 0, eight zero bytes) in N format is 00000002 followed by 24 zeros.
            // That is the id the answer must give its root node.
            Assert.Contains("\"rootnode\":{\"id\":\"" + new Guid(2, 0, 0, new byte[8]).ToString("N") + "\"", answer);
            Assert.Contains(Assert.Single(added).ToString("N"), answer);
        }

        [Fact]
        public void DataCenterAndVirtualManagerPages_ListTheTemplatesOfTheirVMServers()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
            var datacenter = new PhysicalGroup { Name = "dc-" + name, Type = PhysicalGroupType.Datacenter };
            var vms = new Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            var template = new Scenario { Name = "tpl-" + name, Type = ScenarioType.Template | ScenarioType.FullClone };
            Change(t =>
            {
                t.GetDao<Dao.Machine>().Create(vms);
                t.GetDao<Dao.Manager>().Create(vcenter);
                t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                t.GetDao<Dao.Scenario>().Create(template);
                // The datacenter hangs under the VirtualCenter manager and the VM server under the
                // datacenter. The template is related to the manager directly, and both pages must
                // list it.
                Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                Relate(t, "PhysicalGroup", datacenter.Identifier, vms.Identifier);
                Relate(t, "Manager", vcenter.Identifier, template.Identifier);
            });
            // The template is deleted first, in its own Change. DeleteVMServer then removes the
            // datacenter, the VM server and the vc-name manager by its host name.
            made.Add(() =>
            {
                Change(t => t.GetDao<Dao.Scenario>().Delete(template.Identifier));
                DeleteVMServer(vms.Identifier, name);
            });
            CookieContainer cookies = site.LogIn();

            string datacenterPage = site.Read("Virtual/Action/DataCenterDetailAction.aspx?action=show&id=" + datacenter.Identifier.ToString("N"), cookies);
            string managerPage = site.Read("Virtual/Action/VirtualCenterDetailAction.aspx?action=show&id=" + vcenter.Identifier.ToString("N"), cookies);

            Assert.Contains(template.Name, datacenterPage);
            Assert.Contains(template.Name, managerPage);
        }
    }
}
