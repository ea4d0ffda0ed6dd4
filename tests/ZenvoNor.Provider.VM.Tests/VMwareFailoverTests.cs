/*
 * Checks FailoverVM, which moves vm-1 off host-1, whose connection state is notResponding, to
 * another host named by its VM server machine. HostDown builds that inventory and Failover runs
 * the operation synchronously. HostOf reads the configuration DB through CmdbUtility.ReadStructure
 * to find which VM server machine lists the VM. The third test breaks one property at a time and
 * restores it afterwards, so each refusal has a single cause.
 */
using System;
using System.Linq;
using VimApi;
using Xunit;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's failover of a vCenter's VM off a host that went down.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareFailoverTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// A vCenter whose VM vm-1 runs on its first host, which no longer answers; both hosts have
        /// vMotion and an auto-start manager, the first one starting vm-1.
        /// </summary>
        private static VCenter HostDown()
        {
            var vc = new VCenter("vm-1");
            // The VM's datastore list is what a destination host's list is checked against. The
            // third test empties host-2's list to get the datastore refusal.
            vc.VM("vm-1").Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-1") };
            vc.Host.Objects["host-1"].Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-1") };
            vc.Host.Objects["domain-s1"].Properties["resourcePool"] = VCenter.Ref("ResourcePool", "resgroup-1");
            foreach (string host in new[] { "host-1", "host-2" })
            {
                vc.Host.Objects[host].Properties["capability"] = new HostCapability { vmotionSupported = true };
                // Each host's configManager references its own autostart-<host> object, which Add
                // then creates so the reference resolves.
                vc.Host.Objects[host].Properties["configManager"] = new HostConfigManager { autoStartManager = VCenter.Ref("HostAutoStartManager", "autostart-" + host) };
                vc.Host.Add("HostAutoStartManager", "autostart-" + host);
            }
            // Only host-1's manager holds vm-1, with start order 1. After the move, the first test
            // expects a single vm-1 entry on host-2's manager with startOrder -1.
            vc.Host.Objects["autostart-host-1"].Properties["config"] = new HostAutoStartManagerConfig
            {
                powerInfo = new[] { new AutoStartPowerInfo { key = VCenter.Ref("VirtualMachine", "vm-1"), startOrder = 1, startAction = "powerOn" } },
            };
            // notResponding marks host-1 as down. Setting it to connected gives the refusal of a
            // source host that answers.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.notResponding;
            return vc;
        }

        private static OperationBase Failover(VCenter vc, string to)
        {
            var op = (OperationBase)new VMwareProvider().FailoverVM(vc.Manager, vc.Machine("vm-1"), vc.VMServerManager(to), vc.VMServer(to));
            op.Invoke();
            return op;
        }

        private static string HostOf(VCenter vc, string vm)
        {
            // Single throws when the DB holds other than one datacenter, or when the VM is listed
            // under other than one host. A move recorded twice therefore fails the test.
            return CmdbUtility.ReadStructure(vc.Manager).DatacenterCollection.Single().VMServerMachineCollection
                .Single(h => h.VMServerManager.VMCollection.Any(v => v.Model.Name == vm)).Model.Name;
        }

        [Fact]
        public void FailoverVMMovesTheVMOffTheDownHostWithItsAutoStartAndRecordsItThere()
        {
            VCenter vc = HostDown();

            OperationBase op = Failover(vc, "esx2-" + vc.Name);

            Assert.Null(op.Exception);
            Assert.Equal("host-2", ((ManagedObjectReference)vc.VM("vm-1").Properties["runtime.host"]).Value);
            AutoStartPowerInfo started = ((HostAutoStartManagerConfig)vc.Host.Objects["autostart-host-2"].Properties["config"]).powerInfo.Single();
            Assert.Equal("vm-1", started.key.Value);
            Assert.Equal(-1, started.startOrder);
            // The VM's extraConfig must hold uuid.action = keep, as it does after Startup in the
            // power tests.
            Assert.Contains(((OptionValue[])vc.VM("vm-1").Properties["config.extraConfig"]), v => v.key == "uuid.action" && (string)v.value == "keep");
            Assert.Equal("esx2-" + vc.Name, HostOf(vc, "vm-1"));
            Assert.Equal(PowerStatus.Up, vc.Machine("vm-1").PowerStatus);
        }

        [Fact]
        public void FailoverVMToAHostWithoutAnAutoStartManagerStillRecordsTheMove()
        {
            VCenter vc = HostDown();
            // An empty HostConfigManager gives host-2 no auto-start manager, yet the move must
            // still be recorded in the configuration DB.
            vc.Host.Objects["host-2"].Properties["configManager"] = new HostConfigManager();

            Assert.Null(Failover(vc, "esx2-" + vc.Name).Exception);
            Assert.Equal("esx2-" + vc.Name, HostOf(vc, "vm-1"));
        }

        [Fact]
        public void FailoverVMRefusesASourceHostThatAnswersADestinationInMaintenanceAndOneWithoutTheVMsDatastore()
        {
            VCenter vc = HostDown();
            string esx = "esx-" + vc.Name, esx2 = "esx2-" + vc.Name;

            vc.Host.Objects["host-2"].Properties["runtime.inMaintenanceMode"] = true;
            OperationBase op = Failover(vc, esx2);
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("maintenance", op.Exception.Message);
            vc.Host.Objects["host-2"].Properties["runtime.inMaintenanceMode"] = false;

            vc.Host.Objects["host-2"].Properties["datastore"] = new ManagedObjectReference[0];
            op = Failover(vc, esx2);
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("datastore", op.Exception.Message);
            vc.Host.Objects["host-2"].Properties["datastore"] = new[] { VCenter.Ref("Datastore", "datastore-1") };

            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.connected;
            // With host-1 connected again and a host service registered under its name, the source
            // answers and the operation must refuse with InvalidVMServerException. The lock guards
            // the static VimInventory.Hosts.
            lock (VimInventory.Hosts)
                VimInventory.Hosts[esx] = new VimHost { UserName = "root", Password = "", About = new AboutInfo { version = "6.0.0", apiType = "HostAgent" } };
            op = Failover(vc, esx2);
            Assert.IsType<InvalidVMServerException>(op.Exception);

            // After all three refusals, vm-1 is still on host-1 in the VCenter and still under
            // esx-<name> in the DB.
            Assert.Equal("host-1", ((ManagedObjectReference)vc.VM("vm-1").Properties["runtime.host"]).Value);
            Assert.Equal(esx, HostOf(vc, "vm-1"));
        }
    }
}
