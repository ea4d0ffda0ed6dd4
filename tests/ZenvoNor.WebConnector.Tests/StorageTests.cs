/*
 * Writes a managed iStorage disk array with one storage pool and one volume into the CMDB in one
 * transaction. It then reads that array's volumes and pools by name over HTTP. The name carries a
 * random suffix, which is also noted with MadeRows, and the same name with -none appended finds no
 * array.
 */
using System;
using System.Net;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// The disk array reads through the host over HTTP, on an array of pvminf (made through the
    /// Dao layer) that the management server's stand-in reads.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class StorageTests
    {
        private readonly HostFixture host;

        public StorageTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void AnArraysPoolsAndVolumesAreListedWithTheirSizes()
        {
            string name = "istorage-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ZenvoNor.Tests.MadeRows.Note(name);
            using (var transaction = Cmdb.Default.GetTransaction())
            {
                var array = new Model.DiskArray { Name = name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
                transaction.GetDao<Dao.DiskArray>().Create(array);
                // The pool's Size of 4096 is what the pools answer reports as LimitSize.
                var pool = new Model.StoragePool { DiskArrayId = array.Identifier, PoolId = "0000", Name = "pool0", Size = 4096, ConsumedSize = 1024 };
                transaction.GetDao<Dao.StoragePool>().Create(pool);
                // The volume takes the pool's Identifier, so the volumes answer names pool0 as its
                // storage pool.
                transaction.GetDao<Dao.DiskVolume>().Create(new Model.DiskVolume { Name = "data1", Number = 0, Size = 1024, DiskArrayId = array.Identifier, StoragePoolId = pool.Identifier, ManagedStatus = ManagedStatus.Managed });
                transaction.Commit();
            }

            var volumes = host.Send("GET", "diskvolumes/" + name);
            var pools = host.Send("GET", "storagepools/" + name);

            Assert.Equal(HttpStatusCode.OK, volumes.Item1);
            Assert.Contains("\"Name\":\"data1\",\"Number\":0", volumes.Item3);
            Assert.Contains("\"StoragePool\":\"pool0\"", volumes.Item3);
            Assert.Equal(HttpStatusCode.OK, pools.Item1);
            Assert.Contains("\"Name\":\"pool0\"", pools.Item3);
            Assert.Contains("\"LimitSize\":4096", pools.Item3);
            // An unknown array name answers NotFound rather than an empty list.
            Assert.Equal(HttpStatusCode.NotFound, host.Send("GET", "diskvolumes/" + name + "-none").Item1);
        }
    }
}
