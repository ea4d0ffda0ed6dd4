/*
 * Drives four pages on the served site through their action URLs and checks both the answers and
 * the state read back through the connector server or the store. These pages are the password
 * change from the top bar, the registration of an array's discovered volumes, the disk array
 * page's volume, fault and release operations, and a machine's out-of-band accounts. Each test
 * builds its objects with names made unique by the name field and adds their cleanup to made. The
 * tests use no finally blocks. Every test signs in first and reuses that cookie container, so all
 * page reads run in one session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// Pages that nothing opened before: one's own password (the top bar), an array's discovered volumes
    /// to register, the disk array page's operations, a machine's accounts; on the served site, through their actions.
    /// </summary>
    public class OpenedPagesSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;
        /// <summary>
        /// One connector server instance serves the setup, the checks against stored state and the
        /// cleanup actions of a test.
        /// </summary>
        private readonly ManagementServer.UniversalConnectorServer data = new ManagementServer.UniversalConnectorServer();
        /// <summary>
        /// Eight hex characters of a fresh Guid keep the names of users, arrays, volumes and
        /// machines unique between runs while staying short.
        /// </summary>
        private readonly string name = Guid.NewGuid().ToString("N").Substring(0, 8);

        public OpenedPagesSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Signs in through the login action with the name and password in the query string and
        /// returns the raw answer, {"access":true} on success; the session is held in the given
        /// container.
        /// </summary>
        private string LogIn(string user, string password, CookieContainer cookies)
        {
            return site.Read("Login.aspx?action=login&userName=" + user + "&password=" + password, cookies);
        }

        [Fact]
        public void ChangePassword_FromTheTopBar_TakesTheNewPasswordAtTheNextSignIn_AndRefusesAWrongCurrentOne()
        {
            string user = "pw-" + name;
            data.CreateUserAccount(new UserAccount { Name = user, Password = "old-1" }, new Guid("00000000000000000000000000000005"));
            // The cleanup finds the account by name again when it runs, because it keeps no
            // identifier from the creation.
            made.Add(() => data.DeleteUserAccount(data.QueryUserAccountByName(user).Identifier));
            CookieContainer cookies = new CookieContainer();
            // Signing in with the old password proves the account works and gives cookies the
            // session that the password change runs in.
            Assert.Equal("{\"access\":true}", LogIn(user, "old-1", cookies));
            // The top bar must link to the change-password page before its action is used.
            Assert.Contains("Control/User/ChangePassword.aspx", site.Read("Common/MainPage/Top.aspx", cookies));
            string page = "Control/User/Action/ChangePasswordAction.aspx?action=setting&newpassword=new-2&oldpassword=";

            // A wrong current password is answered with a JSON message array, and the new password
            // is still refused afterwards, so nothing changed.
            Assert.StartsWith("[{\"Message\"", site.Read(page + "wrong", cookies));
            Assert.NotEqual("{\"access\":true}", LogIn(user, "new-2", new CookieContainer()));
            // With the right current password the action answers a single space.
            Assert.Equal(" ", site.Read(page + "old-1", cookies));

            // Each sign-in gets a fresh container so that it does not depend on the session in
            // cookies; the new password is accepted and the old one refused.
            Assert.Equal("{\"access\":true}", LogIn(user, "new-2", new CookieContainer()));
            Assert.NotEqual("{\"access\":true}", LogIn(user, "old-1", new CookieContainer()));
        }
        /// <summary>An iStorage array with a pool and, in it, volumes of the names given, discovered (not yet registered); deleted with its jobs by Dispose.</summary>
        private DiskArray ArrayWithVolumes(params string[] volumes)
        {
            // The serial number reuses name, so each test instance has its own array.
            DiskArray array = new DiskArray { Name = "array-" + name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
            // The array, the pool and the volumes are created in one store change, in that order,
            // because the pool needs the array's identifier and each volume needs both
            // identifiers.
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                StoragePool pool = new StoragePool { DiskArrayId = array.Identifier, PoolId = "0001", Name = "pool1", Size = 8192 };
                t.GetDao<Dao.StoragePool>().Create(pool);
                for (int i = 0; i < volumes.Length; i++)
                {
                    // Each volume gets its index as Number, 0 and 1 for two names, and the status
                    // Discovered, so the register page lists it as not yet registered.
                    t.GetDao<Dao.DiskVolume>().Create(new DiskVolume { DiskArrayId = array.Identifier, StoragePoolId = pool.Identifier, Name = volumes[i], Number = i, Size = 100, ManagedStatus = ManagedStatus.Discovered });
                }
            });
            // Both the jobs filed against the array and the array itself are added to made for
            // removal.
            made.Add(() => AreaSiteTests.DeleteJobs(array.Identifier, array.Name));
            made.Add(() => data.DeleteDiskArray(new[] { array.Identifier }));
            return array;
        }

        [Fact]
        public void RegisterDiskVolume_FromTheDiskArrayPage_ListsItsDiscoveredVolumes_AndRegistersTheChecked()
        {
            DiskArray array = ArrayWithVolumes("a-" + name, "b-" + name);
            CookieContainer cookies = site.LogIn();
            string page = "Resource/Storage/Action/RegisterDiskVolumeAction.aspx?id=" + array.Identifier.ToString("N");
            // The identifier of the first volume is what the register action's checkbox field
            // carries, in N format.
            Guid first = data.EnumerateDiskVolumeByDiskArray(array).Single(v => v.Name == "a-" + name).Identifier;

            // The disk array page must link to the register page before the action is used.
            Assert.Contains("Resource/Storage/RegisterDiskVolume.aspx", site.Read("Resource/Storage/DiskArrayDetail.aspx", cookies));
            string listed = site.Read(page, cookies);
            // Only the first volume is checked for registration.
            site.Read(page + "&action=register&diskvolumelist-checkbox=" + first.ToString("N"), cookies);

            Assert.Contains("a-" + name, listed);
            Assert.Contains("b-" + name, listed);
            // Read again, the list no longer has a-…; in the store only a-… is Managed, while b-…
            // stays discovered.
            Assert.DoesNotContain("a-" + name, site.Read(page, cookies));
            Assert.Equal(new[] { "a-" + name }, data.EnumerateDiskVolumeDetailByDiskArrayId(array.Identifier, ManagedStatus.Managed).Select(v => v.Name));
        }

        [Fact]
        public void DiskArrayPage_DeletesTheCheckedVolumes_SavesAVolumesTag_ResetsTheArraysFault_ShowsItsTopology_AndReleasesIt()
        {
            DiskArray array = ArrayWithVolumes("kept-" + name, "gone-" + name);
            DiskVolume[] volumes = data.EnumerateDiskVolumeByDiskArray(array);
            // Both volumes are switched to Managed before the page works on them.
            data.ChangeDiskVolumeManagedStatus(ManagedStatus.Managed, volumes.Select(v => v.Identifier).ToArray());
            // The array is marked Faulted in the store so that errorreset has a fault to clear;
            // the check below expects Ready afterwards.
            VirtualSiteTests.Change(t =>
            {
                DiskArray stored = t.GetDao<Dao.DiskArray>().Read(array.Identifier);
                stored.HardwareStatus = HardwareStatus.Faulted;
                t.GetDao<Dao.DiskArray>().Update(stored, false);
            });
            CookieContainer cookies = site.LogIn();
            // The page address ends in action=, so each call appends only the action name and its
            // own parameters.
            string page = "Resource/Storage/Action/DiskArrayDetailAction.aspx?id=" + array.Identifier.ToString("N") + "&action=";

            // The delete answer lists the array's volumes after the deletion: kept-… stays and
            // gone-… is gone.
            string deleted = site.Read(page + "deleteDiskVolume&diskVolumeIds=" + volumes.Single(v => v.Name == "gone-" + name).Identifier.ToString("N"), cookies);
            Assert.Contains("editdiskvolumetag", site.Read("Resource/Storage/DiskArrayDetail.aspx", cookies));
            // The tag action takes the kept volume's identifier, the new tag and the volume's
            // name; afterwards the store holds one volume whose Name and Tag join to "kept-…
            // gold-…".
            site.Read(page + "editdiskvolumetag&targetId=" + volumes.Single(v => v.Name == "kept-" + name).Identifier.ToString("N") + "&tag=gold-" + name + "&volumename=kept-" + name, cookies);
            site.Read(page + "errorreset", cookies);
            string topology = site.Read(page + "integratedtopology", cookies);

            Assert.Contains("kept-" + name, deleted);
            Assert.DoesNotContain("gone-" + name, deleted);
            Assert.Equal(new[] { "kept-" + name + " gold-" + name }, data.EnumerateDiskVolumeByDiskArray(array).Select(v => v.Name + " " + v.Tag));
            // errorreset has brought HardwareStatus from Faulted back to Ready.
            Assert.Equal(HardwareStatus.Ready, data.QueryDiskArray(array.Identifier).HardwareStatus);
            // The topology answer names the remaining volume as a JSON Name field.
            Assert.Contains("\"Name\":\"kept-" + name + "\"", topology);
            // The reset, a finished job, is listed in the array's events with its severity Success.
            Assert.Matches("\"text\":\"Success\"[^}]*\\},\\{[^}]*\"text\":\"ResetObjectHardwareStatus\"", site.Read(page + "show", cookies));
            // errorreset on an unknown array identifier is answered with a JSON message array, not
            // a failed request.
            Assert.StartsWith("[{\"Message\"", site.Read("Resource/Storage/Action/DiskArrayDetailAction.aspx?action=errorreset&id=" + Guid.NewGuid().ToString("N"), cookies));
            // The page's Release: the array is discovered again, and the answer names the storage node for the page to go back to.
            Assert.Contains("releasediskarray", site.Read("Resource/Storage/DiskArrayDetail.aspx", cookies));
            // The answer's returnid must equal the node id that GetNodeIdByType(2) gives;
            // afterwards the store shows the array as Discovered again.
            Assert.Contains("\"returnid\":\"" + WebConsole.Perspective.Resource.TreeNodeIdUtility.GetNodeIdByType(2) + "\"", site.Read(page + "releasediskarray", cookies));
            Assert.Equal(ManagedStatus.Discovered, data.QueryDiskArray(array.Identifier).ManagedStatus);
        }
        [Fact]
        public void MachineAccount_FromTheMachinePage_IsAddedWithItsProtocol_EditedKeepingItsPassword_AndRefusedTwiceOfAType()
        {
            // The machine is written straight into the store with a fresh identifier; its jobs and
            // the machine itself are added to made for removal.
            Machine machine = new Machine { Identifier = Guid.NewGuid(), Name = "acc-" + name, ManagedStatus = ManagedStatus.Managed };
            VirtualSiteTests.Change(t => t.GetDao<Dao.Machine>().Create(machine));
            made.Add(() => AreaSiteTests.DeleteJobs(machine.Identifier, null));
            made.Add(() => data.DeleteMachine(new[] { machine.Identifier }));
            CookieContainer cookies = site.LogIn();
            // Every call is for this machine's OOB account type; action= is left open for the
            // operation.
            string page = "Resource/MachineAccountSetting/Action.aspx?machineid=" + machine.Identifier.ToString("N") + "&accountTypeComboBox=OOB&action=";

            // The machine page must offer the account dialog before its action is used.
            Assert.Contains("openMachineAccount", site.Read("Resource/Machine/MachineDetail.aspx", cookies));
            // For OOB, getAddProtocol must offer IPMI.
            Assert.Contains("\"IPMI\"", site.Read(page + "getAddProtocol", cookies));
            // The first add creates the OOB account with user admin, password pw-1 and IPMI
            // monitoring enabled.
            site.Read(page + "add&username=admin&password=pw-1&hostname=10.0.0.5&rowids=IPMI&protocolports=--&protocolMonSettings=Enable", cookies);
            // A second add of the same type, with other values, is kept to be checked below for a
            // refusal.
            string again = site.Read(page + "add&username=other&password=pw&hostname=10.0.0.6&rowids=IPMI&protocolports=--&protocolMonSettings=--", cookies);
            // The edit changes the user and the host but sends an empty password; the last check
            // shows the stored password is still pw-1.
            site.Read(page + "edit&username=admin2&password=&hostname=10.0.0.7&rowids=IPMI&protocolports=--&protocolMonSettings=Enable", cookies);
            string edited = site.Read(page + "show&type=edit", cookies);

            Assert.StartsWith("[{\"Message\"", again);
            Assert.Contains("\"username\":\"admin2\"", edited);
            MachineAccount account = Assert.Single(data.EnumerateMachineAccountByParentId(machine.Identifier));
            // One account remains, of type OOB, with the edited user name and host and not those
            // of the refused add.
            Assert.Equal(new object[] { ConnectType.OOB, "admin2", "10.0.0.7" }, new object[] { account.Type, account.UserName, account.Hostname });
            Protocol protocol = Assert.Single(account.Protocols);
            Assert.Equal(AccountProtocolType.IPMI, protocol.AccountProtocol);
            // The protocol's monitoring stays enabled through the edit, which sent Enable again.
            Assert.True(protocol.MonitoringEnable);
            // TimeOfLastChange must fall within the last five minutes, that is, it was set by
            // these calls; the message shows the value if the check fails.
            Assert.True(protocol.TimeOfLastChange > DateTime.Now.AddMinutes(-5), "the protocol's status changed at " + protocol.TimeOfLastChange);
            // The password is read raw from the store and decoded; it equals pw-1 from the first
            // add, so the edit's empty password left it unchanged.
            VirtualSiteTests.Change(t => Assert.Equal("pw-1", Encoding.Decode(t.GetDao<Dao.MachineAccount>().Enumerate(machine).Single().Password)));
        }
    }
}
