/*
 * Checks Startup, Reboot and RunScenario on a Linux VM whose guest is a VimGuest kept in the VM's
 * *guest property. The VimGuest records the processes, files and directories the provider creates
 * in it. LinuxVM sets the VM's power state and a matching guest state, writes the guest account
 * for its guest id into the provider's registry settings, and creates an OsServiceSetting for sshd
 * in the configuration DB. Run invokes any returned operation synchronously. Tests then check the
 * VM's properties, the tasks on the VCenter, the guest, and the machine recorded in the DB.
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
    /// The VMware provider's start and reboot of a VM with the check that its guest's OS services
    /// run (the services a start waits for, in the configuration DB; the guest's account in the
    /// provider's settings, by the VM's guest id).
    /// </summary>
    [Collection("pvminf")]
    public class VMwarePowerTests : IDisposable
    {
        public void Dispose() { VCenter.DeleteMade(); }

        /// <summary>
        /// StartupTimeout is written here by one test and deleted in its finally block, so other
        /// tests never see it.
        /// </summary>
        private const string SettingsKey = @"SOFTWARE\CALTETIX\PVM\Provider\VMware";

        private static VCenter LinuxVM(VirtualMachinePowerState power, bool serviceRunning)
        {
            var vc = new VCenter("vm-1");
            var guest = new VimGuest();
            guest.Accounts["root"] = "guest-secret";
            // Services maps a service name to whether it runs. False makes every is-active check
            // in the second test exit with 3.
            guest.Services["sshd"] = serviceRunning;
            VimObject vm = vc.VM("vm-1");
            vm.Properties["runtime.powerState"] = power;
            vm.Properties["*guest"] = guest;
            vm.Properties["config.guestId"] = "centos7_64Guest";
            vm.Properties["guest.guestFamily"] = "linuxGuest";
            vm.Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsOk;
            vm.Properties["guest.ipAddress"] = "192.0.2.10";
            // guestState and guestOperationsReady follow the power state, so only a powered-on VM
            // has a guest ready for operations.
            vm.Properties["guest.guestState"] = power == VirtualMachinePowerState.poweredOn ? "running" : "notRunning";
            vm.Properties["guest.guestOperationsReady"] = power == VirtualMachinePowerState.poweredOn;
            // The guest account is stored under names built from config.guestId:
            // centos7_64GuestAccount and centos7_64GuestPassword.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
            {
                key.SetValue("centos7_64GuestAccount", "root");
                key.SetValue("centos7_64GuestPassword", "guest-secret");
            }
            Guid service = Guid.NewGuid();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // WaitForStartup marks sshd as a service that Startup and Reboot check by running
                // systemctl is-active in the guest.
                transaction.GetDao<ConfigurationManagement.Dao.OsServiceSetting>().Create(new OsServiceSetting
                {
                    Identifier = service,
                    MachineId = vc.Machine("vm-1").Identifier,
                    Name = "sshd",
                    DisplayName = "OpenSSH server",
                    WaitForStartup = true,
                });
                transaction.Commit();
            }
            // Deletion of the setting is added to VCenter.Made, alongside the cleanup that Dispose
            // calls through VCenter.DeleteMade.
            VCenter.Made.Add(() =>
            {
                using (Transaction transaction = Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<ConfigurationManagement.Dao.OsServiceSetting>().Delete(service);
                    transaction.Commit();
                }
            });
            return vc;
        }

        private static VimGuest Guest(VCenter vc)
        {
            return (VimGuest)vc.VM("vm-1").Properties["*guest"];
        }

        private static Machine Read(Guid machineId)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.Machine>().Read(machineId);
            }
        }

        private static OperationBase Run(IOperation operation)
        {
            // The cast exposes Invoke, Exception, ProgressPercentage and NotifiedEvents.
            var op = (OperationBase)operation;
            op.Invoke();
            return op;
        }

        [Fact]
        public void StartupPowersTheVMOnAndWaitsForItsServices()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOff, true);

            OperationBase op = Run(new VMwareProvider().Startup(vc.Manager, vc.Machine("vm-1")));

            Assert.Null(op.Exception);
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
            Assert.Contains(((OptionValue[])vc.VM("vm-1").Properties["config.extraConfig"]), v => v.key == "uuid.action" && (string)v.value == "keep");
            // sshd already runs, so a single check is enough: /usr/bin/systemctl is-active sshd,
            // exiting 0.
            GuestProcessInfo check = Assert.Single(Guest(vc).Processes);
            Assert.Equal("/usr/bin/systemctl is-active sshd", check.cmdLine);
            Assert.Equal(0, check.exitCode);
            // The machine read back from the DB must be recorded as On, with its OS Running.
            Machine recorded = Read(vc.Machine("vm-1").Identifier);
            Assert.Equal(PowerStatus.On, recorded.PowerStatus);
            Assert.Equal(OperatingSystemStatus.Running, recorded.OperatingSystemStatus);
            Assert.Equal(100, op.ProgressPercentage);
        }

        [Fact]
        public void StartupFailsWhenAGuestServiceDoesNotRunOrTheGuestAccountIsRefused()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOff, false);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
                key.SetValue("StartupTimeout", 3);
            try
            {
                OperationBase op = Run(new VMwareProvider().Startup(vc.Manager, vc.Machine("vm-1")));

                // sshd never runs, so although the VM is powered on and recorded On, the operation
                // fails with InvalidStateException after several checks, each exiting 3.
                Assert.IsType<InvalidStateException>(op.Exception);
                Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
                Assert.True(Guest(vc).Processes.Count > 1);
                Assert.All(Guest(vc).Processes, p => Assert.Equal(3, p.exitCode));
                Assert.Equal(PowerStatus.On, Read(vc.Machine("vm-1").Identifier).PowerStatus);

                // A second VCenter whose guest refuses the configured account: the start fails
                // before any process runs in the guest.
                VCenter other = LinuxVM(VirtualMachinePowerState.poweredOff, true);
                Guest(other).Accounts["root"] = "changed";
                op = Run(new VMwareProvider().Startup(other.Manager, other.Machine("vm-1")));
                Assert.IsType<InvalidStateException>(op.Exception);
                Assert.Empty(Guest(other).Processes);
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
                    key.DeleteValue("StartupTimeout");
            }
        }

        [Fact]
        public void StartupOfAVMOnADisconnectedHostDoesNotPowerItOn()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOff, true);
            // A disconnected host refuses the start with InvalidVMServerException, leaving the VM
            // poweredOff.
            vc.Host.Objects["host-1"].Properties["runtime.connectionState"] = HostSystemConnectionState.disconnected;

            OperationBase op = Run(new VMwareProvider().Startup(vc.Manager, vc.Machine("vm-1")));

            Assert.IsType<InvalidVMServerException>(op.Exception);
            Assert.Equal(VirtualMachinePowerState.poweredOff, vc.VM("vm-1").Properties["runtime.powerState"]);
        }

        [Fact]
        public void RebootShutsTheGuestDownStartsItAgainAndWaitsForItsServices()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOn, true);
            // A VM made on a VMware VM server is recorded with the product's type too.
            Machine machine = vc.Machine("vm-1");
            // The flag is set only on this Machine object passed to Reboot, not stored.
            machine.Type |= MachineType.VMware;

            OperationBase op = Run(new VMwareProvider().Reboot(vc.Manager, machine));

            Assert.Null(op.Exception);
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);
            // With tools running, the reboot goes through the guest: a powerOn task is recorded
            // but no powerOff task, followed by one service check.
            Assert.Contains(vc.Host.Objects.Values, o => o.Type == "Task" && ((TaskInfo)o.Properties["info"]).descriptionId == "VirtualMachine.powerOn");
            Assert.DoesNotContain(vc.Host.Objects.Values, o => o.Type == "Task" && ((TaskInfo)o.Properties["info"]).descriptionId == "VirtualMachine.powerOff");
            Assert.Single(Guest(vc).Processes);
            Machine recorded = Read(vc.Machine("vm-1").Identifier);
            Assert.Equal(PowerStatus.On, recorded.PowerStatus);
            Assert.Equal(OperatingSystemStatus.Running, recorded.OperatingSystemStatus);
        }

        [Fact]
        public void RebootPowersOffAGuestWithoutToolsAndRefusesASuspendedVM()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOn, true);
            // With tools not running, a powerOff task is expected instead, and the VM ends
            // poweredOn again.
            vc.VM("vm-1").Properties["guest.toolsStatus"] = VirtualMachineToolsStatus.toolsNotRunning;

            OperationBase op = Run(new VMwareProvider().Reboot(vc.Manager, vc.Machine("vm-1")));

            Assert.Contains(vc.Host.Objects.Values, o => o.Type == "Task" && ((TaskInfo)o.Properties["info"]).descriptionId == "VirtualMachine.powerOff");
            Assert.Equal(VirtualMachinePowerState.poweredOn, vc.VM("vm-1").Properties["runtime.powerState"]);

            // A suspended VM is refused with InvalidVMException and stays suspended.
            VCenter suspended = LinuxVM(VirtualMachinePowerState.suspended, true);
            op = Run(new VMwareProvider().Reboot(suspended.Manager, suspended.Machine("vm-1")));
            Assert.IsType<InvalidVMException>(op.Exception);
            Assert.Equal(VirtualMachinePowerState.suspended, suspended.VM("vm-1").Properties["runtime.powerState"]);
        }

        private static IRunScenario Scenario(VCenter vc, string script)
        {
            // A unique temp file name, scenario-<guid>.sh, lets the test find the deployed copy in
            // the guest by its prefix and suffix.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scenario-" + Guid.NewGuid().ToString("N") + ".sh");
            System.IO.File.WriteAllText(path, script);
            var scenario = new Scenario { Name = "hello", Path = path };
            // Files go under /root/scenarios. The permission value and the three nulls are passed
            // as they are.
            var permission = new DeployFilePermission { DeployPath = "/root/scenarios", OperationType = DeployFileType.ExecuteScenarioWithDeployFiles, FilePermission = 0x00070505 };
            return new VMwareProvider().RunScenario(vc.Manager, vc.Machine("vm-1"), scenario, permission, null, null, null);
        }

        [Fact]
        public void RunScenarioDeploysTheScriptIntoTheGuestRunsItAndReportsItsOutput()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOn, true);

            // The script echoes PVM_MACHINE_NAME, which must be set to vm-1 when it runs in the
            // guest.
            OperationBase op = Run(Scenario(vc, "echo \"hello from $PVM_MACHINE_NAME\"\nexit 0\n"));

            Assert.Null(op.Exception);
            // Exactly one script is deployed under /root/scenarios. Its output is written to the
            // same path plus .log and is also sent as a notified event.
            string deployed = Guest(vc).Files.Keys.Single(f => f.StartsWith("/root/scenarios/scenario-") && f.EndsWith(".sh"));
            Assert.Contains("/root/scenarios", Guest(vc).Directories);
            Assert.Equal("hello from vm-1\n", System.Text.Encoding.UTF8.GetString(Guest(vc).Files[deployed + ".log"]));
            Assert.Contains(op.NotifiedEvents, e => e.Message.Contains("hello from vm-1"));
        }

        [Fact]
        public void RunScenarioFailsWithTheScriptsExitCodeAndOnAVMThatIsOff()
        {
            VCenter vc = LinuxVM(VirtualMachinePowerState.poweredOn, true);

            // A script exiting 3 fails with an OperationException whose message contains 3, and
            // its output is still notified.
            OperationBase op = Run(Scenario(vc, "echo broken\nexit 3\n"));
            Assert.IsType<OperationException>(op.Exception);
            Assert.Contains("3", op.Exception.Message);
            Assert.Contains(op.NotifiedEvents, e => e.Message.Contains("broken"));

            VCenter off = LinuxVM(VirtualMachinePowerState.poweredOff, true);
            // A powered-off VM is refused with InvalidStateException before any file reaches its
            // guest.
            Assert.IsType<InvalidStateException>(Run(Scenario(off, "exit 0\n")).Exception);
            Assert.Empty(Guest(off).Files);
        }
    }
}
