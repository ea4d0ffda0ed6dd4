/*
 * Integration tests that log in to the served web console and drive its VM pages over HTTP,
 * checking the JSON each page action answers. Each test first builds its records directly, either
 * through DAOs inside VirtualSiteTests.Change or through UniversalConnectorServer. It adds an undo
 * action to made for each record, then calls page actions with query-string form fields as the
 * browser would, and finally reads the outcome back through another page or the data layer.
 * CreateRunningVM is the shared setup that most tests start from; ProfiledVM, MadeDatastore and
 * CreateVMServerGroup build on it or next to it. Part cuts one top-level key out of an answer so
 * that assertions and regexes only look at that section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// The VM pages on the served site (a VM server's detail, a VM's detail, edit, creation, import,
    /// allocation and VM-server groups), on VMs made as VirtualSiteTests makes them, read back through another page.
    /// </summary>
    public class VMPagesSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// The one fixture instance xUnit shares across this class's tests; it supplies LogIn,
        /// Read, BaseUrl and the CategoryId that new groups are placed under.
        /// </summary>
        private readonly ServedSiteFixture site;

        public VMPagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>Deletes the hosts, then their groups.</summary>
        private static void DeleteHosts(ServerGroup group, params ServerDefinition[] hosts)
        {
            // All the hosts are deleted inside one Change call. The group is deleted afterwards,
            // outside that call, through UniversalConnectorServer.
            VirtualSiteTests.Change(t => Array.ForEach(hosts, h => t.GetDao<Dao.ServerDefinition>().Delete(h)));
            new ManagementServer.UniversalConnectorServer().DeleteGroup(group.Identifier);
        }

        /// <summary>The part of the page's JSON answer under the key, as JSON.</summary>
        private static string Part(string answer, string key)
        {
            // MaxJsonLength is raised to int.MaxValue so that a long page answer does not exceed
            // the serializer's default length limit, which would make it throw.
            var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            // DeserializeObject gives a Dictionary<string, object> for a JSON object, so this cast
            // yields null when the answer is an array, a scalar or null.
            var parts = serializer.DeserializeObject(answer) as Dictionary<string, object>;
            // The whole answer is the failure message, so a missing key shows what the page
            // actually sent.
            Assert.True(parts != null && parts.ContainsKey(key), answer);
            // The section is serialized again in the serializer's compact form, with no
            // whitespace. This is what lets callers match fragments like "\"text\":\"7\""
            // regardless of how the page spaced its JSON.
            return serializer.Serialize(parts[key]);
        }

        /// <summary>A VM (see VirtualSiteTests.CreateVM) that runs as a host of a group of the fixture's category; its VM server's id.</summary>
        private Guid CreateRunningVM(string name, out Machine vm)
        {
            // The tests later look for "vm-" plus this name in page answers, so the name passed
            // here is what identifies the VM on the pages.
            Machine created = VirtualSiteTests.CreateVM(name);
            // The VM's deletion is registered as soon as the VM exists. That way it is undone even
            // if creating the group or host below throws.
            made.Add(() => VirtualSiteTests.DeleteVM(created));
            // The group is General and is placed under the fixture's category; its name, like the
            // host's, carries the test's name suffix.
            var group = new ServerGroup { Name = "vms-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            var host = new ServerDefinition { HostName = "host-" + name, MachineId = created.Identifier };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                // The group's identifier is read only after its Create call, inside the same
                // Change, so the host is owned by the group just stored.
                host.OwnerGroupId = group.Identifier;
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            // The host and group get their own undo entry, separate from the VM's.
            made.Add(() => DeleteHosts(group, host));
            vm = created;
            // The VM server is not created here; it is looked up from the VM through
            // UniversalConnectorServer, and its machine id is what the test receives.
            return new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(created.Identifier).Machine.Identifier;
        }

        /// <summary>The VM server's page lists its running VMs; its used amount, there and on its edit page, is the sum of its VMs' costs.</summary>
        [Fact]
        public void VMServerDetail_ListsItsRunningVMs_AndTheirCostsAsUsed()
        {
            // Eight hex characters of a fresh Guid make the name suffix shared by every record
            // this test makes.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm;
            Guid vmServer = CreateRunningVM(name, out vm);
            // Capacities 5 and 2 are chosen so the expected used amount is their sum: the running
            // VM's 5 plus the stopped VM's 2 gives the 7 asserted below.
            vm.Capacity = 5;
            var stopped = new Machine { Name = "vm2-" + name, Type = MachineType.VirtualMachine | MachineType.VMware, ManagedStatus = ManagedStatus.Managed, Capacity = 2 };
            VirtualSiteTests.Change(t =>
            {
                // Update stores the capacity just set on the running VM. The second VM is then
                // created and tied to the VM server by a "Machine" relation, but it is never given
                // a host.
                t.GetDao<Dao.Machine>().Update(vm);
                t.GetDao<Dao.Machine>().Create(stopped);
                VirtualSiteTests.Relate(t, "Machine", vmServer, stopped.Identifier);
            });
            CookieContainer cookies = site.LogIn();

            // The VM server's id goes into the query in "N" form, 32 hex digits without hyphens,
            // as every page call in these tests sends ids.
            string answer = site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies);

            Assert.Contains("vm-" + name, Part(answer, "RunningVMList"));
            Assert.DoesNotContain("vm-" + name, Part(answer, "StoppedVMList"));
            Assert.Contains("Machine Status Normal", Part(answer, "OperationInfoTable"));
            // The regex finds the cell whose text is Used and requires that the very next object's
            // text be 7. [^{}]* stops the match from reaching across further cells.
            Assert.Matches("\"text\":\"Used\"[^{}]*},{[^{}]*\"text\":\"7\"", Part(answer, "BasicInfoTable"));
            // The edit page reports the same total as vmsTotalCost, so both pages add up the same
            // 5 + 2.
            Assert.Contains("\"vmsTotalCost\":7", site.Read("Virtual/Action/VMServerEditAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies));
        }

        /// <summary>
        /// The VM server's page records a refresh as an event that its eventinfo action lists under
        /// its hardware status, and it says whether the server can import a VM.
        /// </summary>
        [Fact]
        public void VMServerDetail_AnswersTheEventsOfItsStatus_AndWhetherItImportsAVM()
        {
            Machine vm;
            Guid vmServer = CreateRunningVM(Guid.NewGuid().ToString("N").Substring(0, 8), out vm);
            // Cleanup removes every event history row targeting the VM server, which covers the
            // one the refresh below writes.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => e.TargetId == vmServer).ToList())));
            CookieContainer cookies = site.LogIn();
            // The query ends in "action=" so each call below only appends its action and that
            // action's own fields.
            string page = "Virtual/Action/VMServerDetailAction.aspx?id=" + vmServer.ToString("N") + "&action=";

            // The refresh has to come first: the eventinfo answer read next is expected to hold
            // its RefreshMachine event.
            site.Read(page + "refreshMachine", cookies);
            string events = site.Read(page + "eventinfo&statustype=HardwareStatus&machineid=" + vmServer.ToString("N"), cookies);

            Assert.Contains("RefreshMachine", Part(events, "eventinfotable"));
            // canimportvm comes back as the string "true", not a JSON boolean.
            Assert.Contains("\"canimportvm\":\"true\"", site.Read(page + "checkfiletype", cookies));
        }

        /// <summary>The VM server's template list names each template's clone kind as ssc's create template types it (full: Template; disk: with FullClone).</summary>
        [Fact]
        public void VMServerDetail_ListsItsTemplates_ByTheCloneKindSscTypesThem()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master;
            Guid vmServer = CreateRunningVM(name, out master);
            // The plain Template is expected to show as Full Clone. The one that adds the
            // VMScenario and FullClone flags is expected to show as Disk Clone.
            var full = new Scenario { Identifier = Guid.NewGuid(), Name = "full-" + name, Type = ScenarioType.Template, MachineId = master.Identifier };
            var disk = new Scenario { Identifier = Guid.NewGuid(), Name = "disk-" + name, Type = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone, MachineId = master.Identifier };
            VirtualSiteTests.Change(t => { t.GetDao<Dao.Scenario>().Create(full); t.GetDao<Dao.Scenario>().Create(disk); });
            made.Add(() => VirtualSiteTests.Change(t => { t.GetDao<Dao.Scenario>().Delete(full.Identifier); t.GetDao<Dao.Scenario>().Delete(disk.Identifier); }));

            string templates = Part(site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), site.LogIn()), "templatelist");

            // [^\]]* keeps each match inside the template's own row array, so a clone kind from
            // the other row cannot satisfy it.
            Assert.Matches("\"full-" + name + "\"[^\\]]*Full Clone", templates);
            Assert.Matches("\"disk-" + name + "\"[^\\]]*Disk Clone", templates);
        }

        /// <summary>A port group's edit (its row id, the VLAN's and then the switch's, as the edit link sets it) changes the VLAN on its switch.</summary>
        [Fact]
        public void VMServerDetail_EditsAPortGroup_OnTheSwitchOfItsRow()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var data = new ManagementServer.UniversalConnectorServer();
            // A managed virtual switch is created with its own Guid so it can be deleted by that
            // id later.
            var vswitch = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "vs-" + name, Type = NetworkDeviceType.VirtualSwitch, ManagedStatus = ManagedStatus.Managed };
            var vlan = new DeviceVlan { Name = "pg-" + name, Type = VlanType.Vlan, VlanId = 100 };
            VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Create(vswitch));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Delete(vswitch.Identifier)));
            // The VLAN starts with VLAN id 100 on the switch; the edit below sends 200.
            data.CreateVLAN(vlan, null, vswitch.Identifier);
            // Cleanup deletes the VLAN from the switch and then the jobs recorded for the switch.
            made.Add(() => { data.DeleteVLAN(new[] { vlan.Identifier }, vswitch.Identifier); AreaSiteTests.DeleteJobs(vswitch.Identifier, null); });
            string vlanId = vlan.Identifier.ToString("N");
            Machine vm;

            // The id parameter is the VM server id returned by CreateRunningVM. vlanAndSwitchId
            // joins the VLAN's and the switch's "N" ids with "_", which is the row id the edit
            // link sets.
            site.Read("Virtual/Action/VMServerDetailAction.aspx?action=editportgroup&id=" + CreateRunningVM(name, out vm).ToString("N") + "&isShowPortGroup=true&vlancombobox=vlan&vlanid=200"
                + "&vlanIdentifier=" + vlanId + "&vlanAndSwitchId=" + vlanId + "_" + vswitch.Identifier.ToString("N"), site.LogIn());

            // The change is read back from the data layer, not a page: the VLAN's id is expected
            // to be 200 instead of 100.
            Assert.Equal(200, data.QueryVLAN(vlan.Identifier).VlanId);
        }

        [Fact]
        public void PortalHostsVM_GetsAnOpticalDriveAdded_ItsPathCleared_ThenRemoved_AndTheChecksTellAHostWithoutAMachine()
        {
            Machine vm;
            CreateRunningVM(Guid.NewGuid().ToString("N").Substring(0, 8), out vm);
            var data = new ManagementServer.UniversalConnectorServer();
            // An empty machine profile is set on the VM before any drive submit changes it.
            data.SetMachineProfile(ElementType.Machine, vm.Identifier, new MachineProfile());
            ServerDefinition host = null, free = new ServerDefinition { HostName = "free-" + vm.Name };
            VirtualSiteTests.Change(t =>
            {
                // Read(vm) returns the host whose machine is the VM. The second host, free, is put
                // in the same group but has no machine.
                host = t.GetDao<Dao.ServerDefinition>().Read(vm);
                free.OwnerGroupId = host.OwnerGroupId;
                t.GetDao<Dao.ServerDefinition>().Create(free);
            });
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.ServerDefinition>().Delete(free)));
            CookieContainer cookies = site.LogIn();
            string hostId = host.Identifier.ToString("N"), page = "Portal/Action/PortalMainPageAction.aspx?action=";
            // The profile is read again on each call to drives, so each call after a submit sees
            // that submit's result; only optical drives are kept.
            Func<StorageProfile[]> drives = () => data.GetMachineProfile(ElementType.Machine, vm.Identifier, Guid.Empty).StorageProfiles.Where(d => d.Type == StorageType.OpticalDrive).ToArray();

            // A new drive: its path URL-encoded (a comma in it is no separator), then "-".
            site.Read(page + "submitopticaldriver&selected=" + hostId + "&driverPathArray=" + Uri.EscapeDataString(Uri.EscapeDataString("[ds 1] a,b.iso") + "|-"), cookies);
            // This dialog answer is taken before the path is cleared, so it still lists the added
            // path as a menu action.
            string opened = site.Read(page + "openOpticalDriverManage&selected=" + hostId, cookies);
            string added = drives()[0].DevicePath;
            // A drive kept with an empty path has none; one not kept is removed.
            string id = (string)((System.Collections.IList)new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(opened)["driverids"])[0];
            // The id is followed by "|" with nothing after it: the drive is kept, but with an
            // empty path.
            site.Read(page + "submitopticaldriver&selected=" + hostId + "&driverIds=" + Uri.EscapeDataString(id + "|"), cookies);
            string cleared = drives()[0].DevicePath;
            // An empty driverIds keeps no drive, so the drive is expected to be removed.
            site.Read(page + "submitopticaldriver&selected=" + hostId + "&driverIds=", cookies);

            Assert.Equal("[ds 1] a,b.iso", added);
            Assert.Contains("\"action\":\"[ds 1] a,b.iso\"", opened);
            Assert.Null(cleared);
            Assert.Empty(drives());
            // A snapshot is of a host's machine; a VM is made for a host that has none.
            Assert.Contains("\"machineId\":\"" + vm.Identifier, site.Read(page + "openSnapshotManage&selected=" + hostId, cookies));
            // Selecting the host together with free, which has no machine, is expected to give an
            // answer that lacks "result".
            Assert.DoesNotContain("result", site.Read(page + "openSnapshotManage&selected=" + hostId + "," + free.Identifier.ToString("N"), cookies));
            Assert.DoesNotContain("result", site.Read(page + "checkhosttocreatevm&selected=" + hostId, cookies));
            // For free, the check answers its own "N" id as hostid; for the host that already runs
            // a VM, the answer has no "result".
            Assert.Contains("\"hostid\":\"" + free.Identifier.ToString("N") + "\"", site.Read(page + "checkhosttocreatevm&selected=" + free.Identifier.ToString("N"), cookies));
        }

        /// <summary>
        /// The VM's page shows its name in the basic info table and the name of the host it runs as
        /// in the operating info table.
        /// </summary>
        [Fact]
        public void VMDetail_ShowsTheVM_AndTheHostItRunsAs()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm;
            CreateRunningVM(name, out vm);

            string answer = site.Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + vm.Identifier.ToString("N"), site.LogIn());

            Assert.Contains("\"text\":\"vm-" + name + "\"", Part(answer, "vmbasicinfotable"));
            Assert.Contains("\"text\":\"host-" + name + "\"", Part(answer, "vmoperatinginfotable"));
            Assert.Contains("Number of CPUs", answer);
        }

        /// <summary>A running VM with a profile of 1 CPU, 1024 MB and a 20 MB system disk (and the extended disks given), cost 1.</summary>
        private Machine ProfiledVM(string name, params StorageProfile[] extendedDisks)
        {
            // The VM comes from CreateRunningVM, so it already runs as a host in its own group;
            // only its profile is set here.
            Machine vm;
            CreateRunningVM(name, out vm);
            // The extended disks are concatenated after the system disk, so the system disk comes
            // first in StorageProfiles.
            new ManagementServer.UniversalConnectorServer().SetMachineProfile(ElementType.Machine, vm.Identifier, new MachineProfile
            {
                ComputerSystemProfile = new ComputerSystemProfile { Name = "vm-" + name, Cost = 1 },
                CpuProfile = new ResourceAllocationBase { VirtualQuantity = 1 },
                MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 1024 },
                StorageProfiles = new[] { new StorageProfile { Type = StorageType.SystemDisk, DiskType = DiskType.Thin, Size = 20, ControllerType = ControllerType.SCSI } }.Concat(extendedDisks).ToArray(),
                NetworkProfiles = new NetworkProfile[0],
            });
            return vm;
        }

        [Fact]
        public void VMEdited_CpuMemoryAndSystemDisk_AreReadBackByItsDetailAndEditPages()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The starting values are ProfiledVM's: 1 CPU, 1024 memory, a system disk of 20 and
            // cost 1.
            Machine vm = ProfiledVM(name);
            CookieContainer cookies = site.LogIn();
            string page = "Virtual/Action/VMEditAction.aspx?id=" + vm.Identifier.ToString("N");
            // Nine commas make a list of ten empty comma-separated entries, sent for each of the
            // three network fields.
            string none = ",,,,,,,,,";

            // The submit moves the CPUs from 1 to 4, memory from 1024 to 4096, the system disk
            // from 20 to 40 and the cost from 1 to 2.
            site.Read(page + "&action=submit&vmname=vm-" + name + "&costvalue=2&cpunumber=4&cpulimit=0&cpureservation=0&memorysize=4096&machinetype=VMware"
                + "&memorysharevaluecheck=1000&memoryreservation=0&memorylimit=0&systemdisksize=40&networkconnectstatus=" + none + "&networkdeletedinfo=" + none + "&networkstatuschanged=" + none, cookies);
            // Both pages are read after the submit. The edit page answers numbers unquoted, while
            // the detail table answers them as text.
            string edit = site.Read(page + "&action=show", cookies);
            string detail = Part(site.Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + vm.Identifier.ToString("N"), cookies), "vmbasicinfotable");

            Assert.Contains("\"cpunumber\":4", edit);
            Assert.Contains("\"sysdisksize\":40", edit);
            Assert.Contains("\"text\":\"4\"", detail);
            Assert.Contains("4096", detail);
            // [^}]* keeps the match inside the Cost label cell, then \},\{ requires the next cell
            // to hold the text 2.
            Assert.Matches("\"text\":\"Cost\"[^}]*\\},\\{[^}]*\"text\":\"2\"", detail);
        }

        /// <summary>The VM edit offers a thin system disk only its own type, as its submit replaces only the disk's format flags (Thick chosen made it "Thin, Thick").</summary>
        [Fact]
        public void VMEdit_OffersAThinSystemDiskOnlyItsOwnType()
        {
            Machine vm = ProfiledVM(Guid.NewGuid().ToString("N").Substring(0, 8));

            // Only the sysdisktype menu of the edit answer is searched, so Thin or Thick elsewhere
            // on the page is ignored.
            string menu = Part(site.Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + vm.Identifier.ToString("N"), site.LogIn()), "sysdisktype");

            Assert.Contains("\"action\":\"Thin\"", menu);
            Assert.DoesNotContain("\"action\":\"Thick\"", menu);
        }

        /// <summary>The VM edit offers an existing thin extended disk only its own type, as its submit replaces only the disk's format flags (Thick chosen made it "Thin, Thick").</summary>
        [Fact]
        public void VMEdit_OffersAThinExtendedDiskOnlyItsOwnType()
        {
            // The extended disk is thin, size 10, on SCSI at position 1, and is added after the
            // system disk.
            Machine vm = ProfiledVM(Guid.NewGuid().ToString("N").Substring(0, 8), new StorageProfile { Type = StorageType.ExtendedDisk, DiskType = DiskType.Thin, Size = 10, ControllerType = ControllerType.SCSI, Position = 1 });

            // extenddisklistinfo is the part of the edit answer that lists existing extended disks
            // along with their type menus.
            string disks = Part(site.Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + vm.Identifier.ToString("N"), site.LogIn()), "extenddisklistinfo");

            Assert.Contains("\"action\":\"Thin\"", disks);
            Assert.DoesNotContain("\"action\":\"Thick\"", disks);
        }

        /// <summary>The edit form's extended disks: one added (its datastore option is its id and name), then resized, then deleted, each read back by the edit page.</summary>
        [Fact]
        public void VMEdited_ExtendedDiskAddedResizedAndDeleted_IsReadBackByItsEditPage()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = ProfiledVM(name);
            CookieContainer cookies = site.LogIn();
            string page = "Virtual/Action/VMEditAction.aspx?id=" + vm.Identifier.ToString("N");
            string none = ",,,,,,,,,";
            // This form repeats ProfiledVM's CPU, memory and cost values, so the three submits
            // below change only the extended-disk fields.
            string form = page + "&action=submit&vmname=vm-" + name + "&costvalue=1&cpunumber=1&cpulimit=0&cpureservation=0&memorysize=1024&machinetype=VMware"
                + "&memorysharevaluecheck=1000&memoryreservation=0&memorylimit=0&networkconnectstatus=" + none + "&networkdeletedinfo=" + none + "&networkstatuschanged=" + none;

            // The tabIndexs value names disk row 1 followed by a fresh id. The datastore option is
            // a 32-digit id written directly before the name ds-name, and only the name is read
            // back below.
            site.Read(form + "&tabIndexs=extdisk-1_" + Guid.NewGuid() + "&extdiskaction=add&extdisktypecombobox1=Thick&extenddisksize1=15"
                + "&extdatastore-select1=" + Guid.NewGuid().ToString("N") + "ds-" + name + "&extenddiskbusnumbercombobox1=SCSI1&extenddiskpositioncombobox1=2", cookies);
            string added = Part(site.Read(page + "&action=show", cookies), "extenddisklistinfo");
            // Row 1 is modified, and the size goes from 15 to 25.
            site.Read(form + "&tabIndexs=extdisk-1_x&extdiskaction=modify&extdisktypecombobox1=Thick&extenddisksize1=25", cookies);
            string resized = Part(site.Read(page + "&action=show", cookies), "extenddisklistinfo");
            // Row 1 is deleted, after which the edit page reports no extended disk.
            site.Read(form + "&tabIndexs=extdisk-1_x&extdiskaction=delete", cookies);

            Assert.Contains("\"ExtendDiskSize\":\"15\"", added);
            Assert.Contains("\"ExtDiskDatastore\":\"ds-" + name + "\"", added);
            // The bus menu item named SCSI1, the one sent on add, is expected to be the selected
            // one.
            Assert.Matches("\"selected\":true,[^}]*\"name\":\"SCSI1\"", added);
            Assert.Contains("\"ExtendDiskSize\":\"25\"", resized);
            Assert.Matches("\"selected\":true,[^}]*\"action\":\"Thick\"", resized);
            Assert.Contains("\"hasextdisk\":false", site.Read(page + "&action=show", cookies));
        }

        [Fact]
        public void VMCreatedFromATemplateOfItsVMServer_IsAFinishedJob_AndAnUnusedVMOfTheVMServer_OneWithNoTemplateKeepsTheFormsProfile()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master;
            Guid vmServer = CreateRunningVM(name, out master);
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + name, Type = ScenarioType.Template, MachineId = master.Identifier };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(template));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(template.Identifier)));
            CookieContainer cookies = site.LogIn();
            string page = "Virtual/Action/CreateVMbyTemplateAction.ashx?vmsid=" + vmServer.ToString("N");
            // The dashboard's message action is called once before the clone as well as after it.
            site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies);

            string shown = site.Read(page + "&action=show", cookies);
            // The clone names the template by its "N" id.
            site.Read(page + "&action=clone&vmname=new-" + name + "&templatelist=" + template.Identifier.ToString("N") + "&vmfslist=" + Guid.Empty.ToString("N"), cookies);

            Assert.Contains("tpl-" + name, Part(shown, "templatelist"));
            // The new VM's name is expected among the dashboard messages, which is how its job is
            // seen as finished.
            Assert.Contains("new-" + name, site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies));
            // Right after the clone the new VM runs as no host, so it is expected in the stopped
            // list rather than the running one.
            Assert.Contains("new-" + name, Part(site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies), "StoppedVMList"));
            // Made with no template, the VM keeps the form's profile: its edit page shows its cost, CPUs and memory.
            site.Read(page + "&action=clone&vmname=empty-" + name + "&templatelist=&costvalue=7&cpucount=2&cpusharevaluecheck=1000&cpulimit=0&cpureservation=0&memorysize=1024"
                + "&memorysharevaluecheck=1000&memoryreservation=0&memorylimit=0&systemdisktypeliscombobox=Thin&systemdisksize=4096", cookies);
            // The VM is found by name among the VM server's machines; Single throws unless exactly
            // one has that name.
            Guid empty = new ManagementServer.UniversalConnectorServer().EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "empty-" + name).Identifier;
            string edit = site.Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + empty.ToString("N"), cookies);
            Assert.Contains("\"costvalue\":7", edit);
            Assert.Contains("\"cpunumber\":2", edit);
            Assert.Contains("\"memorysize\":1024", edit);
            // Its page shows them too (from its processor and memory parts), in their units.
            string detail = site.Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + empty.ToString("N"), cookies);
            Assert.Matches("\"text\":\"Number of CPUs\"[^}]*\\},\\{[^}]*\"text\":\"2\"", detail);
            // The detail page adds units to the form's numbers: a CPU reservation of 0 becomes "0
            // MHz" and 1024 memory becomes "1024 MB".
            Assert.Matches("\"text\":\"CPU Reservation\"[^}]*\\},\\{[^}]*\"text\":\"0 MHz\"", detail);
            Assert.Matches("\"text\":\"Memory Size\"[^}]*\\},\\{[^}]*\"text\":\"1024 MB\"", detail);
        }

        /// <summary>A VM made by the Create a VM form from a template onto a datastore of its VM server has its system disk on that datastore (its edit page), not where its template's VM has it.</summary>
        [Fact]
        public void VMCreatedFromATemplateOntoADatastore_HasItsSystemDiskThere()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // ProfiledVM gives the template's VM a system disk, which is not on the datastore made
            // below.
            Machine master = ProfiledVM(name);
            Guid vmServer = new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(master.Identifier).Machine.Identifier;
            // The datastore is related to the same VM server that the clone is asked to use.
            DiskPartition datastore = MadeDatastore(name, vmServer);
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + name, Type = ScenarioType.Template, MachineId = master.Identifier };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(template));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(template.Identifier)));
            CookieContainer cookies = site.LogIn();

            site.Read("Virtual/Action/CreateVMbyTemplateAction.ashx?vmsid=" + vmServer.ToString("N") + "&action=clone&vmname=copy-" + name + "&templatelist=" + template.Identifier.ToString("N")
                + "&vmfslist=" + datastore.Identifier.ToString("N"), cookies);
            Guid copy = new ManagementServer.UniversalConnectorServer().EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "copy-" + name).Identifier;

            Assert.Contains("\"sysdiskdatastore\":\"ds-" + name + "\"", site.Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + copy.ToString("N"), cookies));
        }

        /// <summary>A datastore ds-name of the VM server, deleted with its relations when the test ends.</summary>
        private DiskPartition MadeDatastore(string name, Guid vmServer)
        {
            // The size 1 << 20 is 1048576.
            var datastore = new DiskPartition { Name = "ds-" + name, Type = DiskType.DataStore, Size = 1 << 20 };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskPartition>().Create(datastore);
                // The relation is made with the datastore's id first and the VM server's second.
                VirtualSiteTests.Relate(t, "DiskPartition", datastore.Identifier, vmServer);
            });
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                // The relation rows are deleted with plain SQL on the Change's own connection and
                // transaction, before the partition itself is deleted in the same transaction.
                using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_DiskPartitionRelation WHERE DiskPartitionId = @Id", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Id", datastore.Identifier);
                    command.ExecuteNonQuery();
                }
                t.GetDao<Dao.DiskPartition>().Delete(datastore.Identifier);
            }));
            return datastore;
        }

        /// <summary>The Create a VM form of no template: 1 CPU, 1024 MB, a 4096 MB thin system disk, cost 1.</summary>
        private const string EmptyVMForm = "&templatelist=&costvalue=1&cpucount=1&cpusharevaluecheck=1000&cpulimit=0&cpureservation=0&memorysize=1024"
            + "&memorysharevaluecheck=1000&memoryreservation=0&memorylimit=0&systemdisktypeliscombobox=Thin&systemdisksize=4096";

        /// <summary>A VM made empty by the Create a VM form with its system disk on a datastore of its VM server is counted on that datastore (the VM server page's datastores: VMs/capacity).</summary>
        [Fact]
        public void VMCreatedEmptyWithItsSystemDiskOnADatastore_IsCountedOnIt()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(master));
            Guid vmServer = new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(master.Identifier).Machine.Identifier;
            DiskPartition datastore = MadeDatastore(name, vmServer);
            CookieContainer cookies = site.LogIn();

            // The datastore field's value is the datastore's "N" id followed directly by its name.
            site.Read("Virtual/Action/CreateVMbyTemplateAction.ashx?vmsid=" + vmServer.ToString("N") + "&action=clone&vmname=empty-" + name + EmptyVMForm
                + "&systemdiskdatastoreliscombobox=" + datastore.Identifier.ToString("N") + datastore.Name, cookies);

            // The datastore's row is searched lazily, up to the first text beginning "1/", which
            // is the one VM counted before the slash.
            Assert.Matches("\"ds-" + name + "\".*?\"text\":\"1/", Part(site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies), "VMFSInfoTable"));
        }

        /// <summary>A VM made by the Create a VM form with a system and an extended disk lists both on its page, system disk first, with their sizes (GB) and types and no usage.</summary>
        [Fact]
        public void VMCreatedWithTwoDisks_ListsBothOnItsPage()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine master = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(master));
            Guid vmServer = new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(master.Identifier).Machine.Identifier;
            CookieContainer cookies = site.LogIn();

            // The extended disk is 2048 on SCSI0 at position 1; its datastore value is a fresh id
            // followed directly by ds-name.
            site.Read("Virtual/Action/CreateVMbyTemplateAction.ashx?vmsid=" + vmServer.ToString("N") + "&action=clone&vmname=disks-" + name + EmptyVMForm
                + "&checkbox-extenddisk=true&tabIndexs=extdisk-1_&extenddisktypeliscombobox1=Thick&extenddisksize1=2048&extenddiskdatastoreliscombobox1=" + Guid.NewGuid().ToString("N") + "ds-" + name
                + "&extenddiskbusnumbercombobox1=SCSI0&extenddiskpositioncombobox1=1", cookies);
            Guid vm = new ManagementServer.UniversalConnectorServer().EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "disks-" + name).Identifier;
            string disks = Part(site.Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + vm.ToString("N"), cookies), "virtualdisklisttable");

            // The sizes come from the form: 4096 for the system disk, shown as 4.00, and 2048 for
            // the extended disk, shown as 2.00. Both are expected in that order, each preceded by
            // a "-" usage.
            Assert.Matches("\"text\":\"-\".*\"text\":\"4.00\".*\"System Disk, Thin\".*\"text\":\"-\".*\"text\":\"2.00\".*\"Extended Disk, Thick\"", disks);
        }

        [Fact]
        public void VMImportedFromAnOvfUploaded_IsShownWithItsCpusAndMemory_ThenAFinishedJob_AndAnUnusedVMOfTheVMServer()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm;
            Guid vmServer = CreateRunningVM(name, out vm);
            CookieContainer cookies = site.LogIn();
            string page = "Virtual/Action/VMImportAction.aspx?id=" + vmServer.ToString("N");
            // A minimal OVF descriptor with two hardware items whose quantities are 2 and 3072.
            // The VirtualSystem id ovf-name is not the name the VM is expected to end up with.
            string ovf = "<Envelope xmlns=\"http://schemas.dmtf.org/ovf/envelope/1\"><VirtualSystem id=\"ovf-" + name + "\"><VirtualHardwareSection>"
                + "<Item><ResourceType>3</ResourceType><VirtualQuantity>2</VirtualQuantity></Item>"
                + "<Item><ResourceType>4</ResourceType><VirtualQuantity>3072</VirtualQuantity><AllocationUnits>byte * 2^20</AllocationUnits></Item>"
                + "</VirtualHardwareSection></VirtualSystem></Envelope>";
            site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies);

            // The import page offers Ovf as a file type.
            Assert.Contains("\"action\":\"Ovf\"", site.Read(page + "&action=show", cookies));
            string next;
            // The HttpClient shares the login's cookie container, so the multipart upload is made
            // in the same session as the site.Read calls.
            using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }))
            using (var form = new MultipartFormDataContent())
            {
                form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(ovf)), "file", "vm.ovf");
                // The nextstep answer is read synchronously; it is expected to hold the
                // descriptor's quantities, 2 as cpunumber and 3072 as memorysize.
                next = client.PostAsync(site.BaseUrl + page + "&action=nextstep&importfile=Ovf", form).Result.Content.ReadAsStringAsync().Result;
            }
            // With an extended disk added on the form (a new one: its number past the descriptor's disks).
            site.Read(page + "&action=vmimport&vmname=imported-" + name + "&costvalue=1&systemdisktypeliscombobox=Thin&systemdisksize=10"
                + "&checkbox-extenddisk=true&tabIndexs=extdisk-1_" + Guid.NewGuid() + "&extdisktypecombobox1=Thin&extenddisksize1=8&extdatastore-select1=ds-" + name, cookies);

            Assert.Contains("\"cpunumber\":2", next);
            Assert.Contains("\"memorysize\":3072", next);
            Assert.Contains("imported-" + name, site.Read("Operating/Action/DashboardAction.aspx?action=message", cookies));
            Assert.Contains("imported-" + name, Part(site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies), "StoppedVMList"));
            // Its edit page names it as it was imported, not as its descriptor did, with the cost it was imported with.
            Guid imported = new ManagementServer.UniversalConnectorServer().EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "imported-" + name).Identifier;
            string edit = site.Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + imported.ToString("N"), cookies);
            Assert.Contains("\"vmname\":\"imported-" + name + "\"", edit);
            Assert.Contains("\"costvalue\":1", edit);
            Assert.Contains("\"ExtendDiskSize\":\"8\"", Part(edit, "extenddisklistinfo"));
        }

        /// <summary>A VM server group of the fixture's category whose host runs a VMware VM server (with its manager, in a vCenter's datacenter); the VM server's id.</summary>
        private Guid CreateVMServerGroup(string name, out ServerGroup vmServers, out ServerDefinition vmServerHost)
        {
            // This group is of type VMServer, unlike the General groups that CreateRunningVM
            // makes.
            ServerGroup group = new ServerGroup { Name = "vmsgroup-" + name, Type = ServerGroupType.VMServer, ParentGroupId = site.CategoryId };
            ServerDefinition host = null;
            Machine machine = new Machine { Name = "esx-" + name, Type = MachineType.VMServer | MachineType.VMware, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                t.GetDao<Dao.Machine>().Create(machine);
                // An Esx manager is installed on the server machine, and a separate VirtualCenter
                // manager is made for the datacenter.
                t.GetDao<Dao.Manager>().Create(new Manager { Type = ManagerType.Esx, HostName = "esx-" + name, InstalledMachineId = machine.Identifier });
                var vcenter = new Manager { Type = ManagerType.VirtualCenter, HostName = "vc-" + name };
                t.GetDao<Dao.Manager>().Create(vcenter);
                var datacenter = new PhysicalGroup { Name = "dc-" + name, Type = PhysicalGroupType.Datacenter };
                t.GetDao<Dao.PhysicalGroup>().Create(datacenter);
                // The vCenter is related to the datacenter, and the datacenter to the server
                // machine.
                VirtualSiteTests.Relate(t, "Manager", vcenter.Identifier, datacenter.Identifier);
                VirtualSiteTests.Relate(t, "PhysicalGroup", datacenter.Identifier, machine.Identifier);
                // The host is built inside Change, after the group's Create, so its OwnerGroupId
                // is the stored group's id.
                host = new ServerDefinition { HostName = "esxhost-" + name, OwnerGroupId = group.Identifier, MachineId = machine.Identifier };
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            // Two undo entries: one deletes the VM server by its machine id and name, the other
            // deletes the host and then its group.
            made.Add(() => VirtualSiteTests.DeleteVMServer(machine.Identifier, name));
            made.Add(() => DeleteHosts(group, host));
            vmServers = group;
            vmServerHost = host;
            return machine.Identifier;
        }

        [Fact]
        public void ResourcesAllocatedToAHostOfAGroup_MakeAVMOnTheVMServerOfTheModelsPool_ThatTheHostRuns()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            ServerGroup vmServers;
            ServerDefinition esxHost;
            Guid vmServer = CreateVMServerGroup(name, out vmServers, out esxHost);
            var group = new ServerGroup { Name = "alloc-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            // The model is a group of type VM. Its parent is the allocation group, which is
            // assigned only once that group has been created in the same Change.
            var model = new ServerGroup { Name = "model-" + name, Type = ServerGroupType.VM };
            var host = new ServerDefinition { HostName = "h-" + name };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                model.ParentGroupId = group.Identifier;
                t.GetDao<Dao.ServerGroup>().Create(model);
                host.OwnerGroupId = group.Identifier;
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            var data = new ManagementServer.UniversalConnectorServer();
            // The pool is created in the VM server group with the model, and the ids of the
            // returned dictionary's keys are kept to delete the pools later.
            Guid[] pools = data.CreateResourcePool(vmServers.Identifier, new ResourcePoolCompound { Name = "pool-" + name }, model.Identifier).Keys.Select(p => p.Identifier).ToArray();
            made.Add(() => data.DeleteResourcePool(pools));
            made.Add(() => DeleteHosts(group, host));
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/AllocateResourceAction.aspx?id=" + group.Identifier.ToString("N") + "&hostid=" + host.Identifier.ToString("N");

            string shown = site.Read(page + "&action=showpage", cookies);
            // VM server and datastore auto-selected, as the form sends them.
            site.Read(page + "&action=submit&vmname=alloc-vm-" + name + "&vmmodellist=" + model.Identifier.ToString("N") + "&vmserverlist=vmserverlist_blank&vmfslist=vmfslist_blank", cookies);

            Assert.Contains("esx-" + name, Part(shown, "vmservercombobox"));
            // The allocated VM is expected in the running list of the VMware server that
            // CreateVMServerGroup made.
            Assert.Contains("alloc-vm-" + name, Part(site.Read("Virtual/Action/VMServerDetailAction.aspx?action=show&id=" + vmServer.ToString("N"), cookies), "RunningVMList"));
        }

        [Fact]
        public void ResourcesAllocatedToAHostOfAGroupWithNoVMModel_OfferOnlyTheNotAssigningEntry()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var group = new ServerGroup { Name = "noalloc-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            var host = new ServerDefinition { HostName = "nh-" + name };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                host.OwnerGroupId = group.Identifier;
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            made.Add(() => DeleteHosts(group, host));

            // The group has no VM model below it, and the host has no machine.
            string shown = site.Read("Operating/Action/AllocateResourceAction.aspx?action=showpage&id=" + group.Identifier.ToString("N") + "&hostid=" + host.Identifier.ToString("N"), site.LogIn());

            var models = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(Part(shown, "vmmodelcombobox"));
            // The menu has to hold exactly one item, since Single throws otherwise, and that
            // item's id has to be the empty string.
            Assert.Equal("", ((Dictionary<string, object>)((object[])models["menuitems"]).Single())["id"]);
        }

        [Fact]
        public void VMServerGroupAdded_WithTheHostsChosen_IsReadBackWithThem()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            ServerGroup vmServers;
            ServerDefinition esxHost;
            CreateVMServerGroup(name, out vmServers, out esxHost);
            CookieContainer cookies = site.LogIn();
            // Both id and modelid are the VM server group's id, and type=group.
            string page = "Operating/Action/AddVMSGroupAction.aspx?id=" + vmServers.Identifier.ToString("N") + "&modelid=" + vmServers.Identifier.ToString("N") + "&type=group";

            string shown = site.Read(page + "&action=show", cookies);
            string host = esxHost.Identifier.ToString("N"), both = vmServers.Identifier.ToString("N") + "," + host;
            // Both the group's and the host's ids are checked, with their texts sent in the same
            // order.
            string chosen = site.Read(page + "&action=updatetree&checkedItemid=" + both + "&checkedItemtext=" + vmServers.Name + ",esxhost-" + name, cookies);
            // Checking only the group, with no host, is answered with the selecterror object
            // alone.
            string groupOnly = site.Read(page + "&action=updatetree&checkedItemid=" + vmServers.Identifier.ToString("N") + "&checkedItemtext=" + vmServers.Name, cookies);
            // The host is expected to be selected again. The assertion uses its default,
            // hyphenated id form, unlike the "N" form sent.
            string checkedAgain = site.Read(page + "&action=selectinit&checkeditemidtemporally=" + both, cookies);
            site.Read(page + "&action=addVMSGroup&groupname=rg-" + name + "&treeItemid=" + vmServers.Identifier.ToString("N") + "," + esxHost.Identifier.ToString("N"), cookies);
            // Array.Find gives null when no group has that name, so the assertion precedes the
            // undo that uses its id.
            RestrictionGroup added = Array.Find(new ManagementServer.UniversalConnectorServer().EnumerateRestrictionGroup(vmServers.Identifier, RestrictionGroupType.None), g => g.Name == "rg-" + name);
            Assert.NotNull(added);
            made.Add(() => new ManagementServer.UniversalConnectorServer().DeleteRestrictionGroup(added.Identifier));
            // The edit answer is expected to list the chosen host again in its tree.
            string edited = site.Read(page + "&action=edit&groupname=rg-" + name + "&restrictiongroupid=" + added.Identifier.ToString("N"), cookies);

            Assert.Contains("esxhost-" + name, Part(shown, "tree"));
            Assert.Contains("\"id\":\"" + host + "\",\"text\":\"esxhost-" + name + "\"", Part(chosen, "vmsgrouptree"));
            Assert.Equal("{\"selecterror\":\"selecterror\"}", groupOnly);
            Assert.Contains("\"selected\":true,\"id\":\"" + esxHost.Identifier + "\"", checkedAgain);
            Assert.Contains("esxhost-" + name, Part(edited, "vmsgrouptree"));
        }

        /// <summary>The group's General tab deletes the VM a checked host runs only when told what becomes of its disks.</summary>
        [Fact]
        public void GroupGeneralTab_DeleteVMs_DeletesTheHostsVM_OnlyWithTheDiskChoice()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm;
            Guid vmServer = CreateRunningVM(name, out vm);
            // The VM goes: its VM server is deleted by its own id.
            made[0] = () => VirtualSiteTests.DeleteVMServer(vmServer, name);
            made.Add(() => AreaSiteTests.DeleteJobs(vm.Identifier, "host-" + name));
            var data = new ManagementServer.UniversalConnectorServer();
            ServerDefinition host = data.GetServerDefinitionByMachineId(vm.Identifier);
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + host.OwnerGroupId.ToString("N") + "&action=";

            // The deletemachine check for the selected host is answered as {"result":"true"}.
            string check = site.Read(page + "deletemachine&selected=" + host.Identifier.ToString("N"), cookies);
            // The first deleteVM has no deletedisk field, and the VM is expected to still be among
            // the VM server's machines.
            site.Read(page + "deleteVM&vmids=" + host.Identifier.ToString("N"), cookies);
            bool kept = data.EnumerateMachineByVMServerMachineId(vmServer).Any(m => m.Identifier == vm.Identifier);
            // The same call with deletedisk=false is expected to remove the VM.
            site.Read(page + "deleteVM&deletedisk=false&vmids=" + host.Identifier.ToString("N"), cookies);

            Assert.Equal("{\"result\":\"true\"}", check);
            Assert.True(kept);
            Assert.DoesNotContain(data.EnumerateMachineByVMServerMachineId(vmServer), m => m.Identifier == vm.Identifier);
        }

        /// <summary>
        /// The optical drives of a checked host's VM: a drive listed (by the id the dialog answers) takes the path sent, a new
        /// one ("path|-") is added; the dialog answers both again.
        /// </summary>
        [Fact]
        public void GroupGeneralTab_OpticalDrives_ChangedAndAdded_AreAnsweredAgain()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm;
            CreateRunningVM(name, out vm);
            made.Add(() => AreaSiteTests.DeleteJobs(vm.Identifier, null));
            var data = new ManagementServer.UniversalConnectorServer();
            // The VM starts with a single DVD drive on IDE with path "[ds] a.iso", requested as an
            // Add.
            data.SetMachineProfile(ElementType.Machine, vm.Identifier, new MachineProfile
            {
                StorageProfiles = new[] { new StorageProfile { Type = StorageType.OpticalDrive, ResourceType = ResourceType.DvdDrive, ControllerType = ControllerType.IDE, DevicePath = "[ds] a.iso", Request = ProfileRequest.Add } },
            });
            ServerDefinition host = data.GetServerDefinitionByMachineId(vm.Identifier);
            CookieContainer cookies = site.LogIn();
            string page = "Operating/Action/GroupTabAction/GeneralInfoAction.aspx?id=" + host.OwnerGroupId.ToString("N") + "&selected=" + host.Identifier.ToString("N") + "&action=";

            string opened = site.Read(page + "openOpticalDriverManage", cookies);
            // The existing drive "00IDE" is sent with a new path, b.iso, escaped inside the pair.
            // A new drive, c.iso, is sent as "path|-". Each value is escaped again for the query.
            site.Read(page + "submitopticaldriver&driverIds=" + Uri.EscapeDataString("00IDE|" + Uri.EscapeDataString("[ds] b.iso"))
                + "&driverPathArray=" + Uri.EscapeDataString(Uri.EscapeDataString("[ds] c.iso") + "|-"), cookies);
            string again = site.Read(page + "openOpticalDriverManage", cookies);

            Assert.Equal("[\"00IDE\"]", Part(opened, "driverids"));
            // After the submit, two of the drive ids contain IDE: the changed drive and the added
            // one.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Part(again, "driverids"), "IDE").Count);
            Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"[ds] b.iso\"", again);
            // The added drive is answered with a null id and its path as the selected name, the
            // same as the changed one.
            Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"[ds] c.iso\"", again);
        }
    }
}
