/*
 * Checks InvestigateMachine on a VM server. Its result tells whether the VCenter answers, whether
 * the host's own service can be logged into and is connected, and whether the datastores it mounts
 * read-write can be written. Each part's state is stored in the machine's ExtendedParameters as
 * HardwarePartsStatus.<part>. WithHost builds a VCenter whose host-1 mounts ds1 and registers a
 * matching host service in VimInventory.Hosts. Investigate runs the operation synchronously, and
 * Stored and Part read the machine back from the configuration DB. Tests change one property after
 * another, so each step's result shows one more cause.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using VimApi;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's investigation of a VM server: its vCenter, its own service, the
    /// datastores it writes to and the alarms triggered on it, recorded as its parts' states.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareInvestigateTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        public VMwareInvestigateTests()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                key.SetValue("ConfPath", AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        /// <summary>
        /// A vCenter whose first host mounts the shared datastore ds1 (read-write), and that host's
        /// own service (root, no password) with the same datastore.
        /// </summary>
        private static VCenter WithHost(out VimHost esx)
        {
            var vc = new VCenter();
            // host-1 mounts the datastore readWrite. The last test switches this mount to readOnly
            // to get an unchecked disk.
            var mount = new[] { new DatastoreHostMount { key = VCenter.Ref("HostSystem", "host-1"), mountInfo = new HostMountInfo { accessMode = "readWrite", accessible = true } } };
            VimObject ds = vc.Host.Objects["datastore-1"];
            ds.Properties["summary"] = new DatastoreSummary { name = "ds1", type = "VMFS", accessible = true, multipleHostAccess = true };
            ds.Properties["info"] = new DatastoreInfo { name = "ds1" };
            ds.Properties["host"] = mount;
            vc.Host.Objects["host-1"].Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-1") };
            // The host service has an inventory of its own: root folder, datacenter, host folder,
            // compute resource and one HostSystem named like the VM server machine, each parented
            // to the one before. It also has its own view, ds-1, of ds1.
            esx = new VimHost { UserName = "root", Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            esx.Add("Folder", VimHost.RootFolder, "childEntity", new[] { VCenter.Ref("Datacenter", "ha-datacenter") });
            esx.Add("Datacenter", "ha-datacenter", "hostFolder", VCenter.Ref("Folder", "ha-folder-host"), "parent", VCenter.Ref("Folder", VimHost.RootFolder));
            esx.Add("Folder", "ha-folder-host", "childEntity", new[] { VCenter.Ref("ComputeResource", "ha-compute-res") }, "parent", VCenter.Ref("Datacenter", "ha-datacenter"));
            esx.Add("ComputeResource", "ha-compute-res", "host", new[] { VCenter.Ref("HostSystem", "ha-host") }, "parent", VCenter.Ref("Folder", "ha-folder-host"));
            esx.Add("HostSystem", "ha-host", "name", "esx-" + vc.Name, "parent", VCenter.Ref("ComputeResource", "ha-compute-res"));
            // ds-1 carries the name ds1, which the disk error message uses. Making its summary
            // inaccessible turns DiskResult Abnormal.
            esx.Add("Datastore", "ds-1", "name", "ds1", "summary", new DatastoreSummary { name = "ds1", type = "VMFS", accessible = true, multipleHostAccess = true });
            // Registered under the VM server's name; the lock guards the static
            // VimInventory.Hosts.
            lock (VimInventory.Hosts)
                VimInventory.Hosts["esx-" + vc.Name] = esx;
            return vc;
        }

        private static InvestigateVMServer Investigate(VCenter vc)
        {
            string esx = "esx-" + vc.Name;
            // All asks for every check, and the cast to InvestigateVMServer gives access to
            // Result.
            var op = (InvestigateVMServer)new VMwareProvider().InvestigateMachine(vc.Manager, vc.VMServerManager(esx), vc.VMServer(esx), InvestigateTargetType.All);
            op.Invoke();
            return op;
        }

        private static Machine Stored(VCenter vc)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // Each read uses its own transaction, disposed before returning, and looks the
                // machine up by the VM server machine's Identifier.
                return transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Read(vc.VMServer("esx-" + vc.Name).Identifier);
            }
        }

        private static string Part(VCenter vc, HardwarePartsStatusName part)
        {
            Machine stored = Stored(vc);
            string state;
            // Null when the part was never recorded, so a missing key fails the assertion instead
            // of throwing.
            return stored.ExtendedParameters.TryGetValue("HardwarePartsStatus." + part, out state) ? state : null;
        }

        [Fact]
        public void InvestigateMachineFindsTheVMServerAnsweringAndWritingItsDatastoresAndRecordsItsParts()
        {
            VimHost esx;
            VCenter vc = WithHost(out esx);

            InvestigateVMServer op = Investigate(vc);

            Assert.Null(op.Exception);
            Assert.True(op.Result.IsManagerAvailable);
            Assert.Equal(ConnectionStatus.Normal, op.Result.OSStatusResult);
            Assert.Equal(DiskAccessStatus.Normal, op.Result.DiskResult);
            Assert.Null(op.Result.ErrorMessage);
            // A clean run records all five parts as Enabled.
            foreach (HardwarePartsStatusName part in new[] { HardwarePartsStatusName.OsStatus, HardwarePartsStatusName.DiskStatus, HardwarePartsStatusName.HostStatus, HardwarePartsStatusName.HostCPUStatus, HardwarePartsStatusName.HostMemoryStatus })
            {
                Assert.Equal("Enabled", Part(vc, part));
            }
            // The write check must leave no file in the host service's datastore.
            Assert.Empty(esx.DatastoreFiles);
        }

        [Fact]
        public void ATriggeredAlarmOfTheEventCatalogLeavesItsPartAsItWas()
        {
            VimHost esx;
            VCenter vc = WithHost(out esx);
            // Counter 6 is cpu usage, so alarm-cpu is a metric alarm on the host's CPU.
            vc.Host.Counters = new[] { new PerfCounterInfo { key = 6, nameInfo = new ElementDescription { key = "usage" }, groupInfo = new ElementDescription { key = "cpu" }, rollupType = PerfSummaryType.average } };
            vc.Host.Add("Alarm", "alarm-cpu", "info", new AlarmInfo { name = "Host CPU usage", expression = new MetricAlarmExpression { type = "HostSystem", metric = new PerfMetricId { counterId = 6 }, @operator = MetricAlarmOperator.isAbove } });
            // ModifyManager runs first and must succeed. The alarm is triggered afterwards and
            // read by the investigation below.
            var modify = (OperationBase)new VMwareProvider().ModifyManager(vc.Manager, false);
            modify.Invoke();
            Assert.Null(modify.Exception);
            Machine server = Stored(vc);
            // Both host parts are stored as Disabled by hand. With alarm-cpu red on host-1, the
            // investigation resets only memory to Enabled and leaves CPU Disabled. Once the alarm
            // turns green, it sets CPU back to Enabled.
            server.ExtendedParameters["HardwarePartsStatus.HostCPUStatus"] = "Disabled";
            server.ExtendedParameters["HardwarePartsStatus.HostMemoryStatus"] = "Disabled";
            CmdbUtility.UpdateMachine(server);
            vc.Host.TriggerAlarm(VCenter.Ref("Alarm", "alarm-cpu"), VCenter.Ref("HostSystem", "host-1"), ManagedEntityStatus.red);

            InvestigateVMServer op = Investigate(vc);

            Assert.Null(op.Exception);
            Assert.Equal("Disabled", Part(vc, HardwarePartsStatusName.HostCPUStatus));
            Assert.Equal("Enabled", Part(vc, HardwarePartsStatusName.HostMemoryStatus));
            Assert.Equal("Enabled", Part(vc, HardwarePartsStatusName.HostStatus));

            vc.Host.TriggerAlarm(VCenter.Ref("Alarm", "alarm-cpu"), VCenter.Ref("HostSystem", "host-1"), ManagedEntityStatus.green);
            Investigate(vc);
            Assert.Equal("Enabled", Part(vc, HardwarePartsStatusName.HostCPUStatus));
        }

        [Fact]
        public void InvestigateMachineReportsAnUnansweringManagerADisconnectedHostAHostItCannotLogInToAndADatastoreItCannotWrite()
        {
            VimHost esx;
            VCenter vc = WithHost(out esx);

            // Setting DownUntil five minutes ahead stops the VCenter answering. The operation
            // still succeeds but reports IsManagerAvailable as false with that message. MinValue
            // lets the VCenter answer again.
            vc.Host.DownUntil = DateTime.Now.AddMinutes(5);
            InvestigateVMServer op = Investigate(vc);
            Assert.Null(op.Exception);
            Assert.False(op.Result.IsManagerAvailable);
            Assert.Equal(string.Format("The manager {0} does not answer.", vc.Name), op.Result.ErrorMessage);
            vc.Host.DownUntil = DateTime.MinValue;

            // ds-1 made inaccessible on the host service gives Abnormal, the name ds1 in the
            // message and DiskStatus Disabled.
            esx.Objects["ds-1"].Properties["summary"] = new DatastoreSummary { name = "ds1", type = "VMFS", accessible = false };
            op = Investigate(vc);
            Assert.Equal(DiskAccessStatus.Abnormal, op.Result.DiskResult);
            Assert.Contains("ds1", op.Result.ErrorMessage);
            Assert.Equal("Disabled", Part(vc, HardwarePartsStatusName.DiskStatus));

            // ds-1 is still inaccessible, and the mount in the VCenter is now readOnly. The
            // datastore is not checked, so DiskResult is Unchecked and DiskStatus goes back to
            // Enabled.
            vc.Host.Objects["datastore-1"].Properties["host"] = new[] { new DatastoreHostMount { key = VCenter.Ref("HostSystem", "host-1"), mountInfo = new HostMountInfo { accessMode = "readOnly", accessible = true } } };
            op = Investigate(vc);
            Assert.Equal(DiskAccessStatus.Unchecked, op.Result.DiskResult);
            Assert.Equal("Enabled", Part(vc, HardwarePartsStatusName.DiskStatus));

            // The host service's password is changed, so login fails, giving NotConnect and
            // OsStatus Disabled.
            esx.Password = "other";
            op = Investigate(vc);
            Assert.Equal(ConnectionStatus.NotConnect, op.Result.OSStatusResult);
            Assert.Equal(string.Format("The VM server esx-{0} does not answer.", vc.Name), op.Result.ErrorMessage);
            Assert.Equal("Disabled", Part(vc, HardwarePartsStatusName.OsStatus));

            // The wrong password stays. With host-1 also disconnected in the VCenter, the result
            // is Disconnected rather than NotConnect.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected;
            op = Investigate(vc);
            Assert.Equal(ConnectionStatus.Disconnected, op.Result.OSStatusResult);
            Assert.Contains("disconnected", op.Result.ErrorMessage);

        }
    }
}
