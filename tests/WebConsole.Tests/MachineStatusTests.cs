/*
 * Checks how MachineUtility turns a machine's maintenance, execution, summary and managed states
 * into the status text, tooltip and image the lists show, and how it names disk kinds, power
 * states and machine kinds. Every expected text is read from Messages, so the tests follow
 * whatever the resources hold.
 */
using Resources;
using WebConsole.Web.Util;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The machine states the machine and VM lists show (MachineUtility).</summary>
    public class MachineStatusTests
    {
        /// <summary>
        /// Builds an unsaved machine with only the four states the summary reads, so each assertion
        /// varies just those states.
        /// </summary>
        private static Machine Machine(MaintenanceStatus maintenance, ExecuteStatus execute, SummaryStatus summary, ManagedStatus managed)
        {
            return new Machine { MaintenanceStatus = maintenance, ExecuteStatus = execute, SummaryStatus = summary, ManagedStatus = managed };
        }

        [Fact]
        public void SummaryStatus_IsTheFirstThatHolds_MaintenanceThenJobThenHardwareThenDiscovered()
        {
            // Maintenance on wins even over an aborted job and an error summary, so it heads the
            // order of precedence.
            Assert.Equal(Messages.Text_MachineStatus_Maintenance, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.On, ExecuteStatus.Abort, SummaryStatus.Error, ManagedStatus.Managed)));
            // A waiting job counts as in process and is shown ahead of an error summary.
            Assert.Equal(Messages.Text_MachineStatus_Inprocess, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.Off, ExecuteStatus.Wait, SummaryStatus.Error, ManagedStatus.Managed)));
            // An aborted job is shown ahead of a warning summary.
            Assert.Equal(Messages.Text_MachineStatus_Abort, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.Off, ExecuteStatus.Abort, SummaryStatus.Warning, ManagedStatus.Managed)));
            // With no job, a warning summary is shown ahead of the discovered state.
            Assert.Equal(Messages.Text_MachineStatus_Warning, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.Off, ExecuteStatus.None, SummaryStatus.Warning, ManagedStatus.Discovered)));
            // Discovered is shown only when nothing else is amiss; a managed machine in the same
            // state is normal.
            Assert.Equal(Messages.Text_MachineStatus_Discovered, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.Off, ExecuteStatus.None, SummaryStatus.Normal, ManagedStatus.Discovered)));
            Assert.Equal(Messages.Text_MachineStatus_Normal, MachineUtility.GetStringMachineSummaryStatus(Machine(MaintenanceStatus.Off, ExecuteStatus.None, SummaryStatus.Normal, ManagedStatus.Managed)));
            // The image follows the same precedence; here the aborted job picks the abort image.
            Assert.Equal("Images/Img_MachineStatus_Abort.png", MachineUtility.GetMachineSummaryStatusImg(Machine(MaintenanceStatus.Off, ExecuteStatus.Abort, SummaryStatus.Normal, ManagedStatus.Managed)));
        }

        [Fact]
        public void SummaryTooltip_NamesEveryStateThatIsNotNormal()
        {
            Machine machine = Machine(MaintenanceStatus.On, ExecuteStatus.InProcess, SummaryStatus.Error, ManagedStatus.Managed);

            // The tooltip lists maintenance, the running job and the error in that order, joined
            // by a comma and a space, and omits the managed state because it is normal.
            Assert.Equal(Messages.Text_MachineStatus_Maintenance + ", " + Messages.Text_MachineStatus_Inprocess + ", " + Messages.Text_MachineStatus_Error,
                MachineUtility.GetMachineSummaryStatusTooltip(machine));
        }

        [Fact]
        public void DiskTypeText_NamesEachKindOfTheDisk_OrNoneWhenItHasNoNamedKind()
        {
            // Boot has no text of its own, so it is dropped from the list while the system and
            // thin kinds are joined in the order shown.
            Assert.Equal(Messages.Text_DiskType_SystemDisk + ", " + Messages.Text_DiskType_Thin, MachineUtility.GetDiskTypeText(DiskType.SystemDisk | DiskType.Thin | DiskType.Boot));
            // A disk whose only flag is Boot therefore gets the None text.
            Assert.Equal(Messages.Text_DiskType_None, MachineUtility.GetDiskTypeText(DiskType.Boot));
        }

        [Fact]
        public void PowerStatus_OfAnUnnamedStateIsUnknown()
        {
            // Starting has no text of its own and falls back to Unknown.
            Assert.Equal(Messages.Text_PowerStatus_Unknown, MachineUtility.GetPowerStatusOfMachine(new Machine { PowerStatus = PowerStatus.Starting }));
            Assert.Equal(Messages.Text_PowerStatus_Suspend, MachineUtility.GetPowerStatusOfMachine(new Machine { PowerStatus = PowerStatus.Suspended }));
        }

        [Fact]
        public void MachineKind_IsTheVmOrVmServerOfItsHypervisor_ElseItsServerKind()
        {
            // A hypervisor flag combined with the VM or VM server flag selects that hypervisor's
            // own text.
            Assert.Equal(Messages.Text_MachineType_HyperVVM, MachineUtility.GetStringMachineType(new Machine { Type = MachineType.VirtualMachine | MachineType.HyperV }));
            Assert.Equal(Messages.Text_MachineType_KvmVMS, MachineUtility.GetStringMachineType(new Machine { Type = MachineType.VMServer | MachineType.Kvm }));
            // VMware has no hypervisor-specific VM text here, so the generic virtual machine text
            // is used.
            Assert.Equal(Messages.Text_MachineType_VirtualMachine, MachineUtility.GetStringMachineType(new Machine { Type = MachineType.VirtualMachine | MachineType.VMware }));
            Assert.Equal(Messages.Text_MachineType_Unknown, MachineUtility.GetStringMachineType(new Machine { Type = MachineType.None }));
        }
    }
}
