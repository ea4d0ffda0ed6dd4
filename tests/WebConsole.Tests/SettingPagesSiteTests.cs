/*
 * Drives the served web console over HTTP, one test per settings page that another page opens.
 * Each test first creates its records directly, through a DAO transaction or
 * UniversalConnectorServer, and adds the matching removal to made. It then calls the page's action
 * URL with an action verb and query fields, using one logged-in cookie container throughout.
 * Because every request shares that container, state one request leaves behind, such as a saved
 * selection, carries into the next. Finally the test checks the JSON the page returned and the
 * stored records.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>Jobs whose pages another page now opens (a software's settings, a policy action's detail, a firewall's edit, the machine list's operations ...), through their actions on the served site.</summary>
    public class SettingPagesSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        /// <summary>
        /// One served site and login service, shared by every test in this class through the xUnit
        /// class fixture.
        /// </summary>
        private readonly ServedSiteFixture site;

        public SettingPagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>A software's Settings save its name, description and deploy folder, which its page reads back (the folder was lost: the stand-in kept no software's own file permission).</summary>
        [Fact]
        public void ScenarioSetting_SavesTheSoftwaresNameAndDeployFolder()
        {
            // The GUID suffix makes the name unique, so the text checks below cannot match a
            // record left by another test.
            Scenario software = new Scenario { Identifier = Guid.NewGuid(), Name = "file-" + Guid.NewGuid().ToString("N"), Type = ScenarioType.DeployFile };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(software));
            // Registers this record's removal in made as the undo of the creation just above.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(software.Identifier)));
            CookieContainer cookies = site.LogIn();
            // The prefix ends in "action=", so each request appends only its verb and that verb's
            // own fields.
            string page = "Resource/Software/Action/ScenarioSettingAction.aspx?id=" + software.Identifier.ToString("N") + "&action=";

            // The edit response echoes the saved fields as JSON. Here the name gains "-ed", and
            // the folder, user and permissions 7 and 5 are sent with it.
            string saved = site.Read(page + "edit&name=" + software.Name + "-ed&description=edited&deployfolder=/opt/files&username=deployer&filepermission=7&directorypermission=5", cookies);
            // The detail page is read separately, so the values are shown to be stored and not
            // only echoed by the edit.
            string detail = site.Read("Resource/Action/ScenarioDetailAction.aspx?action=show&id=" + software.Identifier.ToString("N"), cookies);

            Assert.Contains("\"name\":\"" + software.Name + "-ed\"", saved);
            Assert.Contains("\"deployfolder\":\"/opt/files\"", saved);
            Assert.Contains("\"username\":\"deployer\"", saved);
            Assert.Contains("/opt/files", detail);
            Assert.Contains("edited", detail);
        }

        /// <summary>Resource › Machines powers off the checked machines, and refuses maintenance on for a machine already in maintenance.</summary>
        [Fact]
        public void MachineList_PowersOffTheCheckedMachines_AndRefusesMaintenanceTwice()
        {
            // Created managed and powered on, so the poweroff request has a state to change.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "ml8-" + Guid.NewGuid().ToString("N"), ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Machine>().Create(machine));
            // Removes the jobs the power and maintenance requests raised for the machine before
            // removing the machine itself.
            made.Add(() => { AreaSiteTests.DeleteJobs(machine.Identifier, null); new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier }); });
            CookieContainer cookies = site.LogIn();
            // selected carries the machine's identifier in "N" form, 32 hex digits without
            // hyphens, the same form every id field here uses.
            string page = "Resource/Machine/Action/MachineListAction.aspx?id=00000001000000000000000000000000&selected=" + machine.Identifier.ToString("N") + "&action=";

            string list = site.Read(page + "poweroff", cookies);
            // The first maintenance request turns maintenance on; the final status check confirms
            // it.
            site.Read(page + "maintenance", cookies);
            HttpStatusCode refused;
            // The repeated request goes through Get so its status code can be kept; the test
            // expects 500 for it.
            using (HttpWebResponse response = site.Get(page + "maintenance", cookies)) refused = response.StatusCode;

            Assert.Equal(PowerStatus.Off, new ManagementServer.UniversalConnectorServer().QueryMachine(machine.Identifier).PowerStatus);
            Assert.Contains(machine.Name, list);
            Assert.Equal(HttpStatusCode.InternalServerError, refused);
            // The refused repeat must leave the machine in maintenance rather than toggling it
            // off.
            Assert.Equal(MaintenanceStatus.On, new ManagementServer.UniversalConnectorServer().QueryMachine(machine.Identifier).MaintenanceStatus);
        }

        /// <summary>Distribute software opened from a disk volume's machines: its path names the volume, and the chosen software is deployed to the machines checked there (isMachine).</summary>
        [Fact]
        public void DistributeSoftware_FromADiskVolume_DeploysToItsCheckedMachines()
        {
            string name = Guid.NewGuid().ToString("N");
            DiskArray array = new DiskArray { Name = "istorage-" + name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
            // Declared outside the lambda so the transaction can assign it and the cleanup and the
            // URL can read it afterwards.
            DiskVolume volume = null;
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "dv8-" + name, ManagedStatus = ManagedStatus.Managed, PowerStatus = PowerStatus.On };
            Scenario software = new Scenario { Identifier = Guid.NewGuid(), Name = "file-" + name, Type = ScenarioType.DeployFile };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                // Built only after the array's Create, because DiskArrayId takes array.Identifier,
                // which this test never sets itself.
                volume = new DiskVolume { DiskArrayId = array.Identifier, Name = "vol-" + name, Size = 1024, ManagedStatus = ManagedStatus.Managed };
                t.GetDao<Dao.DiskVolume>().Create(volume);
                t.GetDao<Dao.Machine>().Create(machine);
                t.GetDao<Dao.Scenario>().Create(software);
            });
            made.Add(() =>
            {
                AreaSiteTests.DeleteJobs(machine.Identifier, null);
                VirtualSiteTests.Change(t =>
                {
                    // Removes the deploy history the submit wrote for the machine, keyed by its
                    // identifier, before the rest of the cleanup.
                    using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_DeployHistory WHERE MachineId = @Id", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", machine.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<Dao.Scenario>().Delete(software.Identifier);
                    // The volume goes before the array it refers to through DiskArrayId.
                    t.GetDao<Dao.DiskVolume>().Delete(volume.Identifier);
                    t.GetDao<Dao.DiskArray>().Delete(array.Identifier);
                });
                new ManagementServer.UniversalConnectorServer().DeleteMachine(new[] { machine.Identifier });
            });
            CookieContainer cookies = site.LogIn();
            // from=diskvolume opens the page from the volume's machines. id is the volume,
            // parentId its array, and isMachine=true makes the checked items machines.
            string page = "Operating/Action/DistributeSoftwareAction.aspx?from=diskvolume&isMachine=true&id=" + volume.Identifier.ToString("N") + "&parentId=" + array.Identifier.ToString("N") + "&action=";

            // showpage names the checked machine; the page it returns must mention the volume and
            // list the software.
            string shown = site.Read(page + "showpage&selected=" + machine.Identifier.ToString("N"), cookies);
            // Saves the chosen software between requests, so the submit below names only the
            // machine.
            site.Read(page + "saveselectedoption&selected=" + software.Identifier.ToString("N"), cookies);
            site.Read(page + "submit&selected=" + machine.Identifier.ToString("N"), cookies);

            Assert.Contains("vol-" + name, shown);
            Assert.Contains(software.Name, shown);
            EventHistory job = null;
            // Single throws unless exactly one job targets the machine, so a missing or duplicate
            // deployment fails here.
            VirtualSiteTests.Change(t => job = System.Linq.Enumerable.Single(t.GetDao<Dao.EventHistory>().Enumerate(), e => e.TargetId == machine.Identifier));
            // The job message is "Deploy " followed by the software's name and nothing else.
            Assert.Equal("Deploy " + software.Name, job.Message);
        }

        /// <summary>A firewall's Edit (the network device form with editfirewall) shows it by nwdeviceId, and its Save (savefirewall) writes the model name and description.</summary>
        [Fact]
        public void FirewallEdit_SavesTheModelNameAndDescription()
        {
            NetworkDevice firewall = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "fw-" + Guid.NewGuid().ToString("N"), Type = NetworkDeviceType.Firewall, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Create(firewall));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Delete(firewall.Identifier)));
            CookieContainer cookies = site.LogIn();
            // This form finds the device by nwdeviceId; the switch test below passes id to the
            // same page.
            string page = "Resource/Network/Action/NetworkDeviceEditAction.aspx?nwdeviceId=" + firewall.Identifier.ToString("N") + "&action=";

            // The first editfirewall read shows the device before any save.
            string shown = site.Read(page + "editfirewall", cookies);
            site.Read(page + "savefirewall&pname=FW-8000&description=edge", cookies);
            // Read again after savefirewall, so the model name and description come from storage.
            string saved = site.Read(page + "editfirewall", cookies);

            Assert.Contains("\"name\":\"" + firewall.Name + "\"", shown);
            Assert.Contains("\"pname\":\"FW-8000\"", saved);
            Assert.Contains("\"description\":\"edge\"", saved);
        }

        /// <summary>The firewall list's Add opens the firewall form, whose add (FirewallAddAction, by address, account and password) creates a firewall that the list shows.</summary>
        [Fact]
        public void FirewallList_AddOpensTheFirewallForm_WhoseAddIsListed()
        {
            Random random = new Random();
            // A random loopback address, 127.57.x.y with x from 0 to 255 and y from 1 to 254,
            // keeps runs from colliding.
            string address = "127.57." + random.Next(256) + "." + random.Next(1, 255);
            made.Add(() => VirtualSiteTests.Change(t =>
            {
                // The new firewall's identifier is never known, so cleanup deletes by address.
                // ToList takes a snapshot first, because the loop deletes through the same DAO it
                // enumerates.
                foreach (NetworkDevice device in System.Linq.Enumerable.ToList(t.GetDao<Dao.NetworkDevice>().Enumerate()))
                    if (device.IpAddress != null && device.IpAddress.ToString() == address) t.GetDao<Dao.NetworkDevice>().Delete(device.Identifier);
            }));
            CookieContainer cookies = site.LogIn();

            string list = site.Read("Resource/Network/FirewallList.aspx", cookies);
            string form = site.Read("Resource/Network/FirewallAdd.aspx", cookies);
            // Creates the firewall through the form's add action, with address, account and
            // password as query fields.
            site.Read("Resource/Network/Action/FirewallAddAction.aspx?action=add&ipaddress=" + address + "&account=fwadmin&password=secret", cookies);

            // The list's Add button must open the firewall form through openSettingView.
            Assert.Contains("openSettingView('Resource/Network/FirewallAdd.aspx'", list);
            Assert.Contains("data-act=\"add\"", form);
            Assert.Contains("name=\"ipaddress\"", form);
            // Listed by its name, its address (the name cell's icon reads it).
            Assert.Contains("\"alt\":\"" + address + "\"", site.Read("Resource/Network/Action/FirewallListAction.aspx?action=show", cookies));
        }

        /// <summary>A switch's Edit (from its page, the network device form with edit) saves its model name and description by editswitch.</summary>
        [Fact]
        public void SwitchEdit_SavesTheModelNameAndDescription()
        {
            NetworkDevice device = new NetworkDevice { Identifier = Guid.NewGuid(), Name = "sw-" + Guid.NewGuid().ToString("N"), Type = NetworkDeviceType.GeneralSwitch, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Create(device));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Delete(device.Identifier)));
            CookieContainer cookies = site.LogIn();
            // editswitch both receives and saves the fields; edit then reads the stored device
            // back.
            string page = "Resource/Network/Action/NetworkDeviceEditAction.aspx?id=" + device.Identifier.ToString("N") + "&action=";

            site.Read(page + "editswitch&pname=SW-48&description=core", cookies);
            string saved = site.Read(page + "edit", cookies);

            Assert.Contains("\"pname\":\"SW-48\"", saved);
            Assert.Contains("\"description\":\"core\"", saved);
        }

        /// <summary>A policy action's detail (an action row of its event's handling) saves the action's condition and its parameters' values, read back by show.</summary>
        [Fact]
        public void PolicyActionDetail_SavesTheConditionAndParameters()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string tag = Guid.NewGuid().ToString("N");
            // Builds the action order at index i: a PvmReportMail action with one editable
            // "subject" parameter, its description made unique by the tag and the index.
            Func<int, ZenvoNor.DataAccess.PolicyActionOrder> order = i => new ZenvoNor.DataAccess.PolicyActionOrder
            {
                PolicyAction = new PolicyAction { Action = "PvmReportMail", Description = "mail-" + tag + i, ActionIndex = i },
                Parameters = new PolicyParametersCollection { new PolicyParameters { Description = "Subject", Parameter = "subject", Type = PolicyParametersType.EditableString } },
            };
            ZenvoNor.Model.Policy policy = new ZenvoNor.Model.Policy { Name = "pad-" + tag };
            // One event handling, keyed by a unique event and provider, holds two action orders at
            // indexes 0 and 1.
            ZenvoNor.DataAccess.Policy.Create(policy, new Dictionary<PolicySetting, ZenvoNor.DataAccess.PolicyActionOrder[]> { { new PolicySetting { EventId = "ev-" + tag, ProviderId = "prov-" + tag }, new[] { order(0), order(1) } } });
            made.Add(() => data.DeletePolicy(data.QueryPolicy(policy.Identifier)));
            // Read back so the identifiers assigned on creation, of the handling, the actions and
            // their parameters, are available for the URL.
            KeyValuePair<PolicySetting, ZenvoNor.DataAccess.PolicyActionOrder[]> handling = System.Linq.Enumerable.Single(data.GetPolicyActionOrder(policy.Identifier));
            ZenvoNor.DataAccess.PolicyActionOrder second = handling.Value[1];
            // The second action's only parameter; its identifier names its row in the edit
            // request.
            string parameter = second.Parameters[0].Identifier.ToString("N");
            CookieContainer cookies = site.LogIn();
            string page = "Control/Action/PolicyActionDetailAction.aspx?policyid=" + policy.Identifier.ToString("N") + "&eventid=" + handling.Key.Identifier.ToString("N")
                + "&policyactionid=" + second.PolicyAction.Identifier.ToString("N") + "&action=";

            // rowIds lists the parameter rows being edited, and each row's value arrives as its
            // identifier plus "_name". "+" decodes to a space, giving "edited subject".
            site.Read(page + "edit&condition=SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY&rowIds=" + parameter + "&" + parameter + "_name=edited+subject", cookies);
            string shown = site.Read(page + "show", cookies);

            Assert.Contains("\"condition\":\"SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY\"", shown);
            Assert.Contains("edited subject", shown);
            // The stored Parameter of the second action's first parameter must hold the decoded
            // value.
            Assert.Equal("edited subject", System.Linq.Enumerable.Single(data.GetPolicyActionOrder(policy.Identifier)).Value[1].Parameters[0].Parameter);
        }

        /// <summary>The machine profile form's extended disk rows: Add disk's row takes the next free slot, and the rows saved are the profile's disks after its system disk, shown again for its edit.</summary>
        [Fact]
        public void MachineProfile_KeepsTheExtendedDisksOfItsRows()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "xd-" + Guid.NewGuid().ToString("N");
            // The profile's identifier exists only after addcommit, so cleanup finds it by its
            // unique profile name.
            made.Add(() => data.DeleteNamedMachineProfile(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(data.EnumerateNamedMachineProfile(), p => p.ProfileName == name), p => p.Identifier))));
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Profile/Action/AddMachineProfileAction.aspx?action=";

            // Asks for the row of extended disk 2; the test expects its position select to have
            // "2" selected.
            string row = site.Read(page + "getextenddiskInfo&extendDiskNum=2", cookies);
            // tabIndexs lists rows 1 and 3 only, and each row's fields carry its number as a
            // suffix. Row 3 is independent read-only at bus 1, position 5; there is no row 2.
            site.Read(page + "addcommit&cpu=1&memory=512&disksize=4096&profilename=" + name + "&tabIndexs=extdisk-1_a,extdisk-3_b"
                + "&extenddisksize1=1024&extenddiskbusnumber1=0&extenddiskposition1=1"
                + "&extenddisksize3=2048&checkbox-isextenddiskindependent3=true&extenddisktype3=Independent_RO&extenddiskbusnumber3=1&extenddiskposition3=5", cookies);
            MachineProfile added = System.Linq.Enumerable.Single(data.EnumerateNamedMachineProfile(), p => p.ProfileName == name);
            string shown = site.Read(page + "showforedit&profileId=" + added.Identifier.ToString("N"), cookies);

            Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"2\"", row);
            // The system disk of disksize 4096 comes first, then the rows in tabIndexs order: row
            // 1 at 1024 and row 3 at 2048.
            Assert.Equal(new[] { 4096, 1024, 2048 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(added.StorageProfiles, d => d.Size)));
            Assert.Equal(DiskType.Independent_RO, added.StorageProfiles[2].DiskType);
            // The slot is BusNumber * 16 + Position; row 3's bus 1 and position 5 give 1 * 16 + 5
            // = 21.
            Assert.Equal(21, added.StorageProfiles[2].BusNumber * 16 + added.StorageProfiles[2].Position);
            Assert.Contains("\"ExtendDiskSize\":\"2048\"", shown);
            // On edit, the saved disks come back as consecutive rows, so the former row 3 appears
            // as extenddiskposition2.
            Assert.Contains("\"id\":\"extenddiskposition2\"", shown);
        }

        /// <summary>The disk rows of a private group's profile: a row's bus change asks getbusnumberandpostioninfo for the slots of the group's profile's disks, and Add disk's row takes none of them.</summary>
        [Fact]
        public void MachineProfile_DiskRowsLeaveTheSlotsOfTheGroupsProfile()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            // A fresh TenantId gives the group its own tenant.
            ServerGroup group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "xg-" + Guid.NewGuid().ToString("N"), TenantId = Guid.NewGuid().ToString("N") };
            VirtualSiteTests.Change(t => t.GetDao<Dao.ServerGroup>().Create(group));
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.ServerGroup>().Delete(group)));
            // The group's profile has a system disk and one extended disk at bus 0, position 1;
            // that slot is the one the rows must leave free.
            data.SetMachineProfile(ElementType.ServerGroup, group.Identifier, new MachineProfile { StorageProfiles = new[] {
                new StorageProfile { Type = StorageType.SystemDisk, Size = 4096 }, new StorageProfile { Type = StorageType.ExtendedDisk, Size = 1024, BusNumber = 0, Position = 1 } } });
            // The profile is found by the group as its target, because SetMachineProfile returns
            // no identifier here.
            made.Add(() => VirtualSiteTests.Change(t => t.GetDao<Dao.MachineProfile>().Delete(new List<MachineProfile> { t.GetDao<Dao.MachineProfile>().ReadByTargetId(group.Identifier) })));
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Profile/Action/AddMachineProfileAction.aspx?groupId=" + group.Identifier.ToString("N") + "&action=";

            string slots = site.Read(page + "getbusnumberandpostioninfo", cookies);
            string row = site.Read(page + "getextenddiskInfo&extendDiskNum=1", cookies);

            Assert.Contains("\"ExtendDiskSize\":\"1024\"", slots);
            // Substring starts at the first row's position list, so the match applies to that row;
            // the group's disk keeps its position 1 there. If the name is missing, IndexOf gives
            // -1 and Substring throws.
            Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"1\"", slots.Substring(slots.IndexOf("extenddiskposition1")));
            // A new first row selects position 2, skipping position 1, which the group's disk
            // holds.
            Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"2\"", row.Substring(row.IndexOf("extenddiskposition1")));
        }
    }
}
