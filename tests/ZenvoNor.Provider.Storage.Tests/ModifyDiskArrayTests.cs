/*
 * Checks how ModifyDiskArray sets or clears the BlockIOPS capability of a disk array row. Each
 * test stores a row, tells IsmArray.Set what the array at the address reports, runs the operation
 * through Modify, and reads the stored capability back in a fresh transaction. When BlockIOPS is
 * asked for, the array is queried with iSMview -d over SSH. The capability is stored only if the
 * answering array has the row's serial and reports its IO load manager as available; otherwise the
 * result is a warning event or an OperationException.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Storage.Tests
{
    /// <summary>
    /// The storage providers' shared ModifyDiskArray: the disk array's IOPS control is checked with
    /// `iSMview -d` over SSH (the iSM CLI stand-in) and its capability stored in the configuration DB.
    /// </summary>
    [Collection("pvminf")]
    public class ModifyDiskArrayTests : IDisposable
    {
        public void Dispose()
        {
            MadeRows.DeleteNoted();
        }

        private static DiskArray CreateArray(string serial)
        {
            var diskArray = new DiskArray { Name = "ism-" + Guid.NewGuid().ToString("N"), IpAddress = IPAddress.Parse("127.0.0.1"), SerialNumber = serial, UsesCapability = StorageCapability.None };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.DiskArray>().Create(diskArray);
                transaction.Commit();
            }
            MadeRows.Note(diskArray.Name);
            return diskArray;
        }

        private static StorageCapability Stored(DiskArray diskArray)
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                return transaction.GetDao<ConfigurationManagement.Dao.DiskArray>().Read(diskArray.Identifier).UsesCapability;
            }
        }

        /// <summary>
        /// The request carries only the identifier and the wanted capability. Invoke runs
        /// synchronously and puts any failure in Exception instead of throwing.
        /// </summary>
        private static ModifyDiskArray Modify(DiskArray diskArray, StorageCapability requested)
        {
            var request = new DiskArray { Identifier = diskArray.Identifier, UsesCapability = requested };
            var operation = new ModifyDiskArray(request, false, new object(), null);
            operation.Invoke();
            return operation;
        }

        [Fact]
        public void BlockIopsIsTurnedOnWhenTheArraysIoLoadManagerIsAvailable()
        {
            // The serial set here equals the row's serial, which is the only setup in which
            // BlockIOPS gets stored.
            IsmArray.Set("0000000000000101", "available");
            DiskArray diskArray = CreateArray("0000000000000101");

            ModifyDiskArray operation = Modify(diskArray, StorageCapability.BlockIOPS);

            Assert.Null(operation.Exception);
            Assert.Equal(StorageCapability.BlockIOPS, Stored(diskArray));
        }

        [Fact]
        public void BlockIopsStaysOffWithAWarningWhenTheArrayHasNoIoLoadManagerOrNoLicence()
        {
            DiskArray diskArray = CreateArray("0000000000000102");
            // A missing IO load manager (null) and one reported as not available behave the same:
            // no error, capability stays None, and exactly one event, checked by Single.
            foreach (string ioLoad in new[] { null, "not available" })
            {
                IsmArray.Set("0000000000000102", ioLoad);

                ModifyDiskArray operation = Modify(diskArray, StorageCapability.BlockIOPS);

                Assert.Null(operation.Exception);
                Assert.Equal(StorageCapability.None, Stored(diskArray));
                // EventType holds the level as an int, hence the cast.
                Assert.Equal((int)EventHistoryLevel.Warning, operation.NotifiedEvents.Single().EventType);
            }
        }

        [Fact]
        public void AnotherArrayAtTheAddressOrAFailedCommandLeavesTheCapabilityAlone()
        {
            DiskArray diskArray = CreateArray("0000000000000103");
            // The array at the address now answers with serial ...999 instead of the row's ...103.
            // The operation refuses, naming the serial it found.
            IsmArray.Set("0000000000000999", "available");

            ModifyDiskArray other = Modify(diskArray, StorageCapability.BlockIOPS);

            Assert.IsType<OperationException>(other.Exception);
            Assert.Contains("0000000000000999", other.Exception.Message);

            // With nothing set, the command ends with exit status 160. That reaches the caller as
            // the inner exception of the OperationException.
            IsmArray.Set(null, null);
            ModifyDiskArray failed = Modify(diskArray, StorageCapability.BlockIOPS);

            Assert.IsType<OperationException>(failed.Exception);
            Assert.IsType<iSMCLIExitStatusException>(failed.Exception.InnerException);
            Assert.Equal(160, ((iSMCLIExitStatusException)failed.Exception.InnerException).ExitStatus);
            // Neither failure changed the stored value.
            Assert.Equal(StorageCapability.None, Stored(diskArray));
        }

        [Fact]
        public void NotAskingForBlockIopsClearsItWithoutReachingTheArray()
        {
            // IsmArray is emptied, so any query to the array would fail; the test passing shows
            // that clearing never queries the array.
            IsmArray.Set(null, null);
            DiskArray diskArray = CreateArray("0000000000000104");
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var dao = transaction.GetDao<ConfigurationManagement.Dao.DiskArray>();
                // Seeds two flags to show that only BlockIOPS is removed: BlockIOPS|QosControl
                // with None requested leaves QosControl.
                diskArray.UsesCapability = StorageCapability.BlockIOPS | StorageCapability.QosControl;
                dao.Update(diskArray);
                transaction.Commit();
            }

            ModifyDiskArray operation = Modify(diskArray, StorageCapability.None);

            Assert.Null(operation.Exception);
            Assert.Equal(StorageCapability.QosControl, Stored(diskArray));
        }

        [Fact]
        public void AnArrayTheSshSessionCannotReachFailsWithTheNetworkCause()
        {
            var diskArray = new DiskArray { Name = "ism-" + Guid.NewGuid().ToString("N"), IpAddress = IPAddress.Parse("127.0.0.2"), SerialNumber = "0000000000000105" };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.DiskArray>().Create(diskArray);
                transaction.Commit();
            }
            MadeRows.Note(diskArray.Name);

            ModifyDiskArray operation = Modify(diskArray, StorageCapability.BlockIOPS);

            Assert.IsType<OperationException>(operation.Exception);
            Assert.Equal(ErrorCause.Network, ((iSMCLISSHClientException)operation.Exception.InnerException).Cause);
            // The message names the command that failed.
            Assert.Contains("iSMview -d", operation.Exception.Message);
            Assert.Equal(StorageCapability.None, Stored(diskArray));
        }
    }
}
