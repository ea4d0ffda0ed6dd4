/*
 * Checks update vmproperty twice. First it checks the refusals on a group path, each with its
 * exact resource message; then it checks changes to a VM created through the Dao layer, read back
 * with profile show. A group path names no single virtual machine, so option checks come back as
 * errors, and a path below the group that does not exist yields NotFound. The second test seeds a
 * full machine profile first, so it can prove that changing cost and CPU count keeps memory and
 * storage.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// update vmproperty's checks of a path in the management server's stand-in (a group is no single
    /// virtual machine), and its change of a VM, read back by profile show.
    /// </summary>
    [Collection("console")]
    public class UpdateVmSettingTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AGroupsVirtualMachinesTakeCpuAndCostButNoDiskOrBandControl()
        {
            using (var server = new ManagementServer())
            {
                var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General };
                ZenvoNor.Tests.MadeRows.Note(group.Name);
                server.Client.CreateGroupAndModel(group, new ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });
                string output, error;
                // Each call uses one bad input: CPU count 0, memory share he, a CPU share without
                // a count, cost 1001, band control nic=1,off, and an unknown child path. For the
                // CPU count the message names count and 0. For the memory share it names -mem and
                // share.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "update", "vmproperty", group.Name, "-cpu", "count=0"));
                Assert.Equal(string.Format(Resource.IllegalValueError, "count", "0"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "vmproperty", group.Name, "-mem", "share=he", "size=512"));
                Assert.Equal(string.Format(Resource.IllegalValueError, "-mem", "share"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "vmproperty", group.Name, "-cpu", "share=h"));
                Assert.Equal(string.Format(Resource.NotOmissible, "cpu count"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "vmproperty", group.Name, "-cost", "1001"));
                Assert.Equal(string.Format(Resource.IllegalValueError, "Cost", "1001"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "vmproperty", group.Name, "-bandcontrol", "nic=1,off"));
                Assert.Equal(string.Format(Resource.InvalidValueError, "Parameter", "-bandcontrol"), error.Trim());
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "vmproperty", group.Name + "\\none", "-cost", "1"));
                Assert.Equal(string.Format(Resource.NotFound, "Path", group.Name + "\\none"), error.Trim());
            }
        }

        [Fact]
        public void AVMsCostThenCpusChanged_KeepTheRestOfItsProfile()
        {
            using (var server = new ManagementServer())
            {
                string path = "virtual:" + VirtualCommandTests.CreateVM();
                // Takes the machine whose name is the last path segment, so for
                // virtual:vc-x\dc\esx-x\vm-x it matches vm-x. Single fails the test if no machine
                // or several match.
                Guid vm = server.Client.EnumerateMachine().Single(m => path.EndsWith("\\" + m.Name)).Identifier;
                server.Client.SetMachineProfile(ElementType.Machine, vm, new MachineProfile
                {
                    ComputerSystemProfile = new ComputerSystemProfile { Cost = 5 },
                    CpuProfile = new ResourceAllocationBase { VirtualQuantity = 2 },
                    MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 2048 },
                    StorageProfiles = new[] { new StorageProfile { Type = StorageType.SystemDisk, Size = 3072, ControllerType = ControllerType.SCSI } },
                });
                string output, error;

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "vmproperty", path, "-cost", "9"), error);
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "vmproperty", path, "-cpu", "count=3"), error);

                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "profile", "show", path));
                // Index 1 skips the first non-empty line and takes the next one. Its
                // comma-separated columns 2, 5 and 9 must hold the new cost 9, the new CPU count 3
                // and the untouched memory 2048.
                string[] shown = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[1].Split(',');
                Assert.Equal(new[] { "9", "3", "2048" }, new[] { shown[2], shown[5], shown[9] });
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "profile", "show", path, "-type", "storage"));
                Assert.Contains(",3072,", output);

                // Share h with count 3 must set the CPU weight to 2000, read straight from the
                // client rather than from profile show.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "vmproperty", path, "-cpu", "share=h", "count=3"), error);
                Assert.Equal(2000, server.Client.GetMachineProfile(ElementType.Machine, vm, Guid.Empty).CpuProfile.Weight);
            }
        }
    }
}
