/*
 * Runs the disk volume jobs over HTTP against a disk array built fresh for each test: create,
 * rename, delete, assign, release, plus the tag and shared-flag updates. The constructor registers
 * a storage subsystem manager and a disk array through the management server's WCF client. It then
 * writes storage pool pool0 straight into the CMDB under that array. Every job reply goes to
 * host.AssertJobFinished, and results are checked in the JSON of GET diskvolumes/{array}.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The disk volume jobs through the host over HTTP, on a disk array with one storage pool that the management
    /// server's stand-in registered; each volume job is read back through the array's disk volume list.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class DiskVolumeJobTests
    {
        private readonly HostFixture host;
        /// <summary>
        /// The name is array- followed by 32 hex characters. It is used to look up the array, and
        /// characters 6 to 17, the first 12 of the token, feed the HBA address.
        /// </summary>
        private readonly string array = "array-" + Guid.NewGuid().ToString("N");

        public DiskVolumeJobTests(HostFixture host)
        {
            this.host = host;
            // The token is passed to ZenvoNor.Tests.MadeRows, as GroupTests does for its top group
            // names.
            ZenvoNor.Tests.MadeRows.Note(array);
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            client.CreateManager(new Model.Manager { HostName = "mgr-" + array, Type = ManagerType.StorageSubsystem }, Guid.NewGuid());
            // The manager's host name embeds the array name, so Single finds this instance's
            // manager.
            var manager = client.EnumerateManagerByType(ManagerType.StorageSubsystem).Single(m => m.HostName == "mgr-" + array);
            client.CreateDiskArray(new Model.DiskArray { Name = array, SerialNumber = "0000000001", Type = "Storage" }, manager.Identifier);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var diskArray = transaction.GetDao<Dao.DiskArray>().Enumerate().Single(a => a.Name == array);
                // Size and PhysicalSize are equal. The volumes created below ask for 1 or 2 units
                // from this pool.
                transaction.GetDao<Dao.StoragePool>().Create(new Model.StoragePool { Name = "pool0", PoolId = "0000", DiskArrayId = diskArray.Identifier, Size = 10240, PhysicalSize = 10240 });
                transaction.Commit();
            }
        }

        private string Volumes()
        {
            return host.Send("GET", "diskvolumes/" + array).Item3;
        }

        [Fact]
        public void AVolumeIsCreatedRenamedAndDeleted()
        {
            // Size 2 in the job reads back as 2048 in the list, a factor of 1024 between the
            // request and the stored size.
            host.AssertJobFinished(host.Send("POST", "jobs/creatediskvolume", json: "{\"Name\":\"vol1\",\"DiskArray\":\"" + array + "\",\"StoragePool\":\"pool0\",\"Size\":2}"));
            Assert.Contains("\"Name\":\"vol1\"", Volumes());
            Assert.Contains("\"Size\":2048", Volumes());

            // The volume is renamed by its current name, so vol2 must then appear in the list.
            host.AssertJobFinished(host.Send("POST", "jobs/updatediskvolume", json: "{\"Name\":\"vol1\",\"DiskArray\":\"" + array + "\",\"NewName\":\"vol2\"}"));
            Assert.Contains("\"Name\":\"vol2\"", Volumes());

            host.AssertJobFinished(host.Send("POST", "jobs/deletediskvolume", json: "{\"Names\":[\"vol2\"],\"DiskArray\":\"" + array + "\"}"));
            // After the delete, the text vol2 appears nowhere in the list's body.
            Assert.DoesNotContain("vol2", Volumes());
        }

        [Fact]
        public void AVolumeAssignedToAHostIsUsedUntilReleased()
        {
            host.AssertJobFinished(host.Send("POST", "jobs/creatediskvolume", json: "{\"Name\":\"vol1\",\"DiskArray\":\"" + array + "\",\"StoragePool\":\"pool0\",\"Size\":1}"));
            Model.Machine vm;
            // CreateVMHost returns the host path used by the jobs and hands back the machine
            // through vm.
            string path = VirtualMachineTests.CreateVMHost(out vm);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                // The HBA is attached to that machine. Its address takes 12 characters of this
                // instance's token, so each test's HBA address differs.
                var hba = new Model.Parts { Type = PartsType.Hba, Address = "2100" + array.Substring(6, 12), Location = "1" };
                transaction.GetDao<Dao.Parts>().Create(hba);
                VirtualMachineTests.Relate(transaction, "Machine", vm.Identifier, hba.Identifier);
                transaction.Commit();
            }
            // Assign and release send the same body: hosts by path, volumes by name, and OS type
            // LX.
            string volume = "{\"Hosts\":[\"" + path + "\"],\"DiskArray\":\"" + array + "\",\"Names\":[\"vol1\"],\"OSType\":\"LX\"}";

            host.AssertJobFinished(host.Send("POST", "jobs/assigndiskvolume", json: volume));
            // Used turns true once the volume is assigned and back to false after release.
            Assert.Contains("\"Used\":true", Volumes());

            host.AssertJobFinished(host.Send("POST", "jobs/releasediskvolume", json: volume));
            Assert.Contains("\"Used\":false", Volumes());
        }

        [Fact]
        public void APoolsTagsAndAVolumesSharedFlagAndTagsAreSet()
        {
            host.AssertJobFinished(host.Send("POST", "jobs/creatediskvolume", json: "{\"Name\":\"vol1\",\"DiskArray\":\"" + array + "\",\"StoragePool\":\"pool0\",\"Size\":1}"));

            // The pool is addressed by array/pool0, and the reply carries the tags it saved.
            var pool = host.Send("PUT", "storagepools/" + array + "/pool0", json: "{\"Tags\":[\"gold\"]}");
            var volume = host.Send("PUT", "diskvolumes/" + array + "/vol1", json: "{\"Shared\":true,\"Tags\":[\"fast\"]}");

            Assert.True(pool.Item1 == HttpStatusCode.OK, pool.Item3);
            Assert.Contains("\"Tags\":[\"gold\"]", pool.Item3);
            Assert.Equal(HttpStatusCode.OK, volume.Item1);
            Assert.Contains("\"Shared\":true", volume.Item3);
            // The volume's tags are checked in the list, not only in the PUT reply.
            Assert.Contains("\"Tags\":[\"fast\"]", Volumes());
        }

        [Fact]
        public void AnUnknownPoolOrVolumeIsNotFound()
        {
            // One call names an unknown pool on create and the other an unknown volume on delete.
            // Each is answered 404 with a message naming what is missing.
            var pool = host.Send("POST", "jobs/creatediskvolume", json: "{\"Name\":\"v\",\"DiskArray\":\"" + array + "\",\"StoragePool\":\"none\",\"Size\":1}");
            var volume = host.Send("POST", "jobs/deletediskvolume", json: "{\"Names\":[\"none\"],\"DiskArray\":\"" + array + "\"}");

            Assert.Equal(HttpStatusCode.NotFound, pool.Item1);
            Assert.Contains("StoragePool not found", pool.Item3);
            Assert.Equal(HttpStatusCode.NotFound, volume.Item1);
            Assert.Contains("Disk volume not found", volume.Item3);
        }
    }
}
