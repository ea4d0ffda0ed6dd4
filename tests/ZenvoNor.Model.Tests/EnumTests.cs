using System;
using Xunit;

namespace ZenvoNor.Model.Tests
{
    /// <summary>
    /// The enum conversions that callers rest on: spellings of one value, the numbers other parts
    /// cast from, and the masks they test.
    /// </summary>
    public class EnumTests
    {
        [Fact]
        public void CallerSpellingsAreOneValue()
        {
            Assert.Equal(PowerStatus.On, PowerStatus.POWERED_ON);
            Assert.Equal(PowerStatus.Off, PowerStatus.Halted);
            Assert.Equal(ManagerType.VirtualCenter, ManagerType.VMWARE_VIRTUAL_CENTER);
            Assert.Equal(HardwareStatus.Ready, (HardwareStatus)Enum.Parse(typeof(HardwareStatus), "OK"));
        }

        [Fact]
        public void NumbersCastByTheWebConnectorAndTheSqlKeepTheirMeaning()
        {
            // The web connector casts its own enums to these; the SQL compares the numbers.
            Assert.Equal(ResourceType.LogicalDisk, (ResourceType)31);
            Assert.Equal(ResourceType.StorageVolume, (ResourceType)32);
            Assert.Equal(OperatingSystemType.WindowsClient, (OperatingSystemType)8);
            Assert.Equal(ProfileRequest.Disconnect, (ProfileRequest)4);
            Assert.Equal(2, (int)ManagedStatus.Managed);
            Assert.Equal(23, (int)ElementType.Machine);
            Assert.Equal(65536 | 131072, (int)(MachineType.VirtualMachine | MachineType.VMServer));
        }

        [Fact]
        public void DiskVolumeTypeMaskPicksTheVolumeKind()
        {
            DiskType type = DiskType.IbStorage | DiskType.DiffVolume | DiskType.Thin;

            Assert.Equal(DiskType.DiffVolume, type & DiskType.DiskVolumeType);
        }
    }
}
