/*
 * Checks that the monitor started by VMwareProvider.ModifyManager turns events logged on a
 * VCenter's host into core ResourceEvents. Each test builds a VCenter and starts the monitor
 * through StartMonitoring. It then logs events and drains what the core received through Received.
 * Received calls the nonpublic static ResourceEventListener.Take by reflection and keeps only the
 * events that name this VCenter. The constructor writes the ConfPath registry value before every
 * test, and Dispose calls VCenter.DeleteMade after it. The shared xUnit collection makes these
 * classes run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using VimApi;
using ZenvoNor.Model;
using Xunit;
using ZenvoNor.Core;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.Tests
{
    /// <summary>
    /// The VMware provider's event monitoring: the monitor that ModifyManager starts reads the
    /// vCenter's events (the VimApi stand-in's) and raises the core's resource events of those
    /// the shipped event catalog enables.
    /// </summary>
    [Collection("pvminf")]
    public class VMwareEventTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        public VMwareEventTests()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                key.SetValue("ConfPath", AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        /// <summary>
        /// Resolved once, by name. If the type is renamed, GetType returns null and the class's
        /// static initialization throws. If only the method is renamed, Take is null and every
        /// Received call throws.
        /// </summary>
        private static readonly MethodInfo Take = typeof(ResourceEvent).Assembly.GetType("ZenvoNor.Core.ResourceEventListener").GetMethod("Take", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>The resource events the core receives about the vCenter, until the last one expected.</summary>
        private static List<ResourceEvent> Received(VCenter vc, string lastId)
        {
            // Polls for at most 20 seconds and keeps matching events in the order they are taken,
            // stopping right after the one whose Detail.Id equals lastId. If that id never comes,
            // the list holds whatever matched, so the caller's assertions fail instead of the test
            // hanging.
            var received = new List<ResourceEvent>();
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                // Take is static and parameterless, hence the null target and arguments. A null
                // result means there is nothing to take yet, and the loop sleeps 200 ms before
                // asking again.
                var item = (ResourceEvent)Take.Invoke(null, null);
                if (item == null)
                {
                    System.Threading.Thread.Sleep(200);
                    continue;
                }
                // Events whose target LogMessage lacks the VCenter's name are skipped, so events
                // about other VCenters taken here are dropped.
                if (!item.Target.LogMessage.Contains(vc.Name))
                {
                    continue;
                }
                received.Add(item);
                if (item.Detail.Id == lastId)
                {
                    break;
                }
            }
            return received;
        }

        private static OperationBase StartMonitoring(VCenter vc)
        {
            var op = (OperationBase)new VMwareProvider().ModifyManager(vc.Manager, false);
            op.Invoke();
            return op;
        }

        [Fact]
        public void APoweredOffVMIsRaisedAsAResourceEventOfItsMachine()
        {
            var vc = new VCenter("vm-1");
            // Logged before the monitor starts. Assert.Single below requires that it gives no
            // resource event for this VCenter besides the later one.
            vc.Host.LogEvent(new VmPoweredOffEvent { vm = new VmEventArgument { vm = VCenter.Ref("VirtualMachine", "vm-1"), name = "vm-1" } });
            Assert.Null(StartMonitoring(vc).Exception);

            vc.Host.LogEvent(new VmPoweredOffEvent
            {
                datacenter = new DatacenterEventArgument { datacenter = VCenter.Ref("Datacenter", "datacenter-1"), name = "DC1" },
                host = new HostEventArgument { host = VCenter.Ref("HostSystem", "host-1"), name = "esx-" + vc.Name },
                vm = new VmEventArgument { vm = VCenter.Ref("VirtualMachine", "vm-1"), name = "vm-1" },
            });

            ResourceEvent raised = Assert.Single(Received(vc, "VM on VMS in DC is powered off"));
            Assert.Equal("VMwareProvider", raised.ProviderId);
            Assert.Equal(EventCategory.ServerPowerOff, raised.Category);
            Assert.Equal("The virtual machine was powered off.", raised.Detail.Messages);
            Machine vm = vc.Machine("vm-1");
            Assert.Equal(vm.Identifier, raised.Target.Guid);
            Assert.Equal(vm.Uuid, raised.Target.Uuid);
        }

        [Fact]
        public void AlarmsAreMappedByTheirExpressionAndEventsByTheirTypeId()
        {
            var vc = new VCenter("vm-1");
            // host-1's hardware UUID is set to the Uuid of the machine read as esx-<name>. All
            // three raised events must then target that machine's Identifier.
            Machine server = vc.VMServer("esx-" + vc.Name);
            Guid hostUuid = server.Uuid;
            vc.Host.Objects["host-1"].Properties["hardware"] = new HostHardwareInfo { systemInfo = new HostSystemInfo { uuid = hostUuid.ToString() } };
            vc.Host.Counters = new[]
            {
                new PerfCounterInfo { key = 5, nameInfo = new ElementDescription { key = "usage" }, groupInfo = new ElementDescription { key = "mem" }, rollupType = PerfSummaryType.average },
                new PerfCounterInfo { key = 6, nameInfo = new ElementDescription { key = "usage" }, groupInfo = new ElementDescription { key = "cpu" }, rollupType = PerfSummaryType.average },
            };
            // alarm-1 wraps an isEqual test of runtime.connectionState in an Or expression,
            // alarm-2 is a metric alarm on counter 6 (cpu usage), and alarm-3 is an isUnequal test
            // of the same path. Only alarm-1 and alarm-2 are expected back, so the expression
            // decides the mapping, not the alarm's name.
            var connection = new StateAlarmExpression { type = "HostSystem", statePath = "runtime.connectionState", @operator = StateAlarmOperator.isEqual };
            vc.Host.Add("Alarm", "alarm-1", "info", new AlarmInfo { name = "Host connection state", expression = new OrAlarmExpression { expression = new AlarmExpression[] { connection } } });
            vc.Host.Add("Alarm", "alarm-2", "info", new AlarmInfo { name = "Host CPU usage", expression = new MetricAlarmExpression { type = "HostSystem", metric = new PerfMetricId { counterId = 6 }, @operator = MetricAlarmOperator.isAbove } });
            var unequal = new StateAlarmExpression { type = "HostSystem", statePath = "runtime.connectionState", @operator = StateAlarmOperator.isUnequal };
            vc.Host.Add("Alarm", "alarm-3", "info", new AlarmInfo { name = "Host connected", expression = unequal });
            Assert.Null(StartMonitoring(vc).Exception);

            var host = new HostEventArgument { host = VCenter.Ref("HostSystem", "host-1"), name = "esx-" + vc.Name };
            foreach (string alarm in new[] { "alarm-1", "alarm-2", "alarm-3" })
            {
                vc.Host.LogEvent(new AlarmStatusChangedEvent { host = host, alarm = new AlarmEventArgument { alarm = VCenter.Ref("Alarm", alarm), name = alarm }, from = alarm == "alarm-2" ? "yellow" : "green", to = "red" });
            }
            vc.Host.LogEvent(new EventEx { host = host, eventTypeId = "ESX.problem.net.connectivity.lost" });

            List<ResourceEvent> raised = Received(vc, "Network connectivity lost on VMS");
            // Exactly these ids, in this order. alarm-3's change yields nothing, each alarm id
            // carries its from and to colours, and the first one is categorized TargetDown.
            Assert.Equal(new[] { "Alarm Host connection state on VMS changed from green to red", "Alarm Host CPU usage on VMS changed from yellow to red", "Network connectivity lost on VMS" },
                raised.ConvertAll(e => e.Detail.Id));
            Assert.Equal(EventCategory.TargetDown, raised[0].Category);
            Assert.All(raised, e => Assert.Equal(server.Identifier, e.Target.Guid));
        }
    }
}
