/*
 * Checks that the network and storage views hold the names their actions read, then drives several
 * actions against rows the tests create. The actions covered are adding and deleting a firewall
 * profile, registering a discovered network device, and offering an array's pools, tags and IOPS
 * values on the volume creation form. Further tests list a firewall without an address and a
 * profile without rules, and number and refuse volumes on one array type. Rows are created through
 * the data layer or VirtualSiteTests.Change and removed in finally blocks, children before the
 * array they belong to.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>The network and storage views' forms on the served site: the fields their actions read, and what they send.</summary>
    public class FormViewsNetworkStorageTests : FormViewsTests
    {
        public FormViewsNetworkStorageTests(ServedSiteFixture site) : base(site)
        {
        }

        [Fact]
        public void NetworkViews_HoldTheFieldsTheirActionsRead_AndAFirewallProfileSentWithThemIsListed()
        {
            CookieContainer cookies = LogIn();
            Holds("Resource/Network/NetworkSetting.aspx", cookies, "save", "actiontype", "networkId", "networkname", "description", "tag", "publicType", "groupId",
                "vlandefs", "ipaddresspoolname", "ipsubnetmask", "ipgateway", "iprangedefs", "ipv6addresspoolname", "prefixlength", "ipv6gateway", "ipv6rangedefs",
                "firewalltypelist_select", "firewallcheckbox", "packetFilterRuleDefs", "networkvirtual_select", "controller_select", "vtncheckbox", "vtn_select", "vtnDefs",
                "routerName", "defaultGateway", "intDefs", "rouDefs");
            Holds("Resource/Network/FirewallList.aspx", cookies, "pagesizes", "collectfirewall", "releasefirewall", "nwdeviceIds", "deletefwProfile", "fwprofileIds");
            Holds("Resource/Network/LoadBalancerList.aspx", cookies, "maxRow", "collectloadbalancer", "releaseloadbalancer");
            Holds("Resource/Network/LoadBalancerDetail.aspx", cookies, "deletelbgroup", "releaseloadbalancer", "errorreset");
            Holds("Resource/Network/LoadBalancerGroupDetail.aspx", cookies, "deleterealserver", "selectedIds");
            // These field names pair index by index with the values array below, and the same
            // array is reused for the form check and for the post.
            string[] fields = { "fwprofilename", "description", "rownumbers", "protocolvalues", "sourIps", "sourports", "destIps", "destports", "traffichandlevalues" };
            Holds("Resource/Network/FirewallProfileAdd.aspx", cookies, fields.Concat(new[] { "submitProfile", "saveProfile" }).ToArray());

            string name = "fwp-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Two rules, the second with no addresses (any): each list keeps the blank address in its place.
            string[] values = { name, "made by the test", "1,2", "1,0", "10.0.0.0/24,", "1024,0", "10.1.0.5,", "443,0", "1,1" };
            // The Select overload with an index pairs each field with its value. Each value is
            // escaped, so the slash and commas arrive as sent and each comma-separated list keeps
            // two entries, one per rule.
            Read("Resource/Network/Action/FirewallProfileAddAction.aspx?action=submitProfile&" + string.Join("&", fields.Select((f, i) => f + "=" + Uri.EscapeDataString(values[i]))), cookies);
            // Single fails unless exactly one profile has the tagged name.
            FirewallProfile added = data.EnumerateFirewallProfile().Single(p => p.Name == name);
            try
            {
                // One port per rule in order: 443 for the first rule and 0 for the second.
                Assert.Equal(new[] { 443, 0 }, added.PacketFilteringProfiles.Select(r => r.DestinationPort));
                // The second rule's blank source may come back null or empty; ?? "" lets both
                // compare as empty.
                Assert.Equal(new[] { "10.0.0.0/24", "" }, added.PacketFilteringProfiles.Select(r => r.SourceIpAddress ?? ""));
                Assert.Contains(name, Read("Resource/Network/Action/FirewallListAction.aspx?action=show", cookies));
            }
            finally
            {
                // The profile is deleted through the list action rather than the data layer, and
                // the check after the finally block confirms that this deletion worked.
                Read("Resource/Network/Action/FirewallListAction.aspx?action=deletefwProfile&fwprofileIds=" + added.Identifier.ToString("N"), cookies);
            }
            Assert.DoesNotContain(data.EnumerateFirewallProfile(), p => p.Name == name);
        }

        /// <summary>The register page asks its action for the devices of a type (it sent no action: Value cannot be null), and registers those checked.</summary>
        [Fact]
        public void RegisterNetworkDevicePage_ListsTheDiscoveredDevicesOfItsType_AndRegistersTheChecked()
        {
            CookieContainer cookies = LogIn();
            // Holds returns the page markup, which is read again on the next line.
            string markup = Holds("Resource/Network/RegisterNWDevice.aspx", cookies, "register", "unmanagednwdevicelisttable-checkbox");
            // The register page's data-params sends the device type as its action. Enum.Parse
            // turns that name into a NetworkDeviceType and throws if no member has the name.
            string type = Regex.Match(markup, "data-params=\"action=(\\w+)\"").Groups[1].Value;
            // ManagedStatus.Discovered places the device among those not yet managed, which the
            // page lists.
            var device = new NetworkDevice { Name = "fw-" + Guid.NewGuid().ToString("N").Substring(0, 8), Type = (NetworkDeviceType)Enum.Parse(typeof(NetworkDeviceType), type), ManagedStatus = ManagedStatus.Discovered };
            VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Create(device));
            try
            {
                // Sending the type as the action must list the discovered device of that type.
                Assert.Contains(device.Name, Read("Resource/Network/Action/RegisterNWDeviceAction.aspx?action=" + type, cookies));
                // The checkbox's name carries the checked device's identifier, as the page's table
                // would post it.
                Read("Resource/Network/Action/RegisterNWDeviceAction.aspx?action=register&unmanagednwdevicelisttable-checkbox=" + device.Identifier.ToString("N"), cookies);
                // Registering must move the device from Discovered to Managed.
                Assert.Equal(ManagedStatus.Managed, data.QueryNetworkDevice(new[] { device.Identifier })[0].ManagedStatus);
            }
            finally
            {
                VirtualSiteTests.Change(t => t.GetDao<Dao.NetworkDevice>().Delete(device));
            }
        }

        /// <summary>The creation form opened on an array offers its pools and every array's pool tags (the stand-in's tags of no array: null reference), a pool chosen its IOPS values.</summary>
        [Fact]
        public void StorageViews_HoldTheFieldsTheirActionsRead_AndTheCreationFormOffersTheArraysPools()
        {
            CookieContainer cookies = LogIn();
            string markup = Holds("Resource/Storage/CreateDiskVolume.aspx", cookies, "createvolume", "diskarraytype", "volumename", "volumesize", "diskvolumenumber",
                "storagepoolortagcombobox", "poolortagpluralsettag", "storagepooltagcombobox", "pluralsettag", "sharestatuslistcombobox", "thinprovisioninglistcombobox",
                "ostypelistcombobox", "snapshotreserve", "iopsstorageselect", "limitradio", "limitvalue", "limitrecord", "reservationradio", "reservationvalue", "changepoolname", "changetagname");
            HoldsInForms("Resource/Storage/DiskArrayEdit.aspx", cookies, "add", "edit", "managerType", "ipaddress", "scope", "username", "password", "updatepassword", "enableiops");
            Holds("Resource/Storage/DiskVolumeDetail.aspx", cookies, "sharedStatus", "changesharedstatus", "registerdiskvolume", "releasediskvolume", "errorresetdiskvolume", "maxRow", "poweron", "jobreset");
            Holds("Resource/Storage/StorageList.aspx", cookies, "DiskArraymaxRow", "StoragePoolmaxRow", "maxRow", "displayCountCombBoxStoragePoolTag", "tag", "volumename", "volumesize",
                "iopsguid", "iopslimitenable", "iopslimit", "iopsreservationenable", "iopsreservation", "iopsthreshold", "iopsrecord", "editstoragepooltag", "editdiskvolumetag", "showforadd");

            // The slice is unique per run and also serves as the array's serial number.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var array = new DiskArray { Name = "istorage-" + name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
            // PoolId "0001", IOPSGuide 5000 and LimitDefault 300 are the values the assertions
            // below look for.
            var pool = new StoragePool { PoolId = "0001", Name = "pool-" + name, Size = 8192, IOPSGuide = 5000, LimitDefault = 300 };
            // The array is created first, so its identifier can be set on the pool inside the same
            // change.
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                pool.DiskArrayId = array.Identifier;
                t.GetDao<Dao.StoragePool>().Create(pool);
            });
            try
            {
                // The pool's tag saved by the storage list's edit form (its editor keeps the pool as targetId).
                Read("Resource/Storage/Action/StorageListAction.aspx?action=editstoragepooltag&targetId=" + pool.Identifier.ToString("N") + "&tag=gold-" + name, cookies);
                // Takes the first data-params in the creation view's markup, restores &amp; to &
                // and fills the {id} placeholder with the array's identifier.
                string show = Regex.Match(markup, "data-params=\"([^\"]+)\"").Groups[1].Value.Replace("&amp;", "&").Replace("{id}", array.Identifier.ToString("N"));
                string form = Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?" + show, cookies);
                // A pool's option value joins "poolname_", the pool's identifier and its PoolId,
                // for example poolname_<identifier>_0001.
                Assert.Contains("\"poolname_" + pool.Identifier.ToString("N") + "_0001\"", form);
                // The tag saved through the storage list above must be among the tags the form
                // offers.
                Assert.Contains("\"gold-" + name + "\"", form);
                // A pool chosen on an array of IOPS control: its IOPS guide and default limit.
                array.Manufacturer = "CALTETIX";
                array.UsesCapability = StorageCapability.IOPS;
                // The array is updated with the manufacturer and IOPS capability set above before
                // the form is opened again.
                VirtualSiteTests.Change(t => t.GetDao<Dao.DiskArray>().Update(array, false));
                Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?" + show, cookies);
                // The pool choice sends no array id, so it follows the opening of the form on the
                // updated array one line earlier.
                string chosen = Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?action=changepoolname&poolvalue=poolname_" + pool.Identifier.ToString("N") + "_0001", cookies);
                // The IOPS guide 5000 and default limit 300 given to the pool come back for the
                // chosen pool.
                Assert.Contains("\"iopsguid\":\"5000\"", chosen);
                Assert.Contains("\"limitdefault\":\"300\"", chosen);
            }
            finally
            {
                VirtualSiteTests.Change(t =>
                {
                    // The pool's tag is removed by the pool's identifier, then the pool, then the
                    // array that the pool's DiskArrayId points to.
                    t.GetDao<Dao.Tag>().Delete(pool.Identifier);
                    t.GetDao<Dao.StoragePool>().Delete(pool);
                    t.GetDao<Dao.DiskArray>().Delete(array);
                });
            }
        }

        /// <summary>A registered firewall without an address and a profile without rules are listed (the address of none: null reference, so neither table showed).</summary>
        [Fact]
        public void FirewallList_ShowsAFirewallWithoutAddress_AndAProfileWithoutRules()
        {
            CookieContainer cookies = LogIn();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            var firewall = new NetworkDevice { Name = "fw-" + name };
            data.CreateFirewall(firewall);
            // CreateFirewallProfile returns the new profile's identifier as an object, which is
            // cast to Guid here.
            Guid profile = (Guid)data.CreateFirewallProfile(new FirewallProfile { Name = "fwp-" + name });
            try
            {
                // The list is read with this fixed id and action=show; both tables must be in the
                // answer.
                string list = Read("Resource/Network/Action/FirewallListAction.aspx?id=00000009000000000000000000000000&action=show", cookies);
                // The names are matched with their quotes, so only an exact cell value passes.
                Assert.Contains("\"fw-" + name + "\"", list);
                Assert.Contains("\"fwp-" + name + "\"", list);
            }
            finally
            {
                // The firewall is released and the profile deleted by identifier, each call taking
                // an array.
                data.ReleaseFirewall(new[] { firewall.Identifier });
                data.DeleteFirewallProfile(new[] { profile });
            }
        }

        /// <summary>A NetApp array's volumes made by the creation form, which sends them no number, are numbered by the array: a second is made (both took number 0 and it was refused), one of a name in use is refused.</summary>
        [Fact]
        public void DiskVolumesCreatedOnANetAppArray_AreNumberedByTheArray_AndRefusedByName()
        {
            CookieContainer cookies = LogIn();
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The array's Type is the same string the create request sends as diskarraytype.
            var array = new DiskArray { Name = "netapp-" + name, Type = "NetAppStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
            var pool = new StoragePool { PoolId = "aggr1", Name = "aggr-" + name, Size = 8192 };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.DiskArray>().Create(array);
                pool.DiskArrayId = array.Identifier;
                t.GetDao<Dao.StoragePool>().Create(pool);
            });
            try
            {
                string id = array.Identifier.ToString("N");
                // The form is shown on the array, by parentId, before any volume is created.
                Read("Resource/Storage/Action/CreateDiskVolumeAction.aspx?action=show&parentId=" + id, cookies);
                // No diskvolumenumber is sent; the volume name is appended last, so each call
                // below only adds the name.
                string create = "Resource/Storage/Action/CreateDiskVolumeAction.aspx?action=createvolume&id=" + id + "&diskarraytype=NetAppStorage&volumesize=1&storagepoolortagcombobox=poolname_"
                    + pool.Identifier.ToString("N") + "_aggr1&volumename=";
                Read(create + "vol1-" + name, cookies);
                // A second volume with a different name must also be made.
                Read(create + "vol2-" + name, cookies);
                // Both names are sorted before comparing, so the order the array lists them in
                // does not matter.
                Assert.Equal(new[] { "vol1-" + name, "vol2-" + name }, data.EnumerateDiskVolumeByDiskArray(array).Select(v => v.Name).OrderBy(n => n));
                // site.Get returns the response itself, so a refused duplicate name shows as
                // status 500 rather than an exception.
                Assert.Equal(HttpStatusCode.InternalServerError, site.Get(create + "vol1-" + name, cookies).StatusCode);
            }
            finally
            {
                // Every volume on the array is deleted, whichever of the creates succeeded, before
                // the pool and the array.
                data.DeleteDiskVolume(array.Identifier, data.EnumerateDiskVolumeByDiskArray(array).Select(v => v.Identifier).ToArray());
                VirtualSiteTests.Change(t =>
                {
                    t.GetDao<Dao.StoragePool>().Delete(pool);
                    t.GetDao<Dao.DiskArray>().Delete(array);
                });
            }
        }
    }
}
