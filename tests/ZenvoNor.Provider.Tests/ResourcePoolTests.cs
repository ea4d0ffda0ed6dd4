/*
 * Checks the resource accounting of a sub resource pool: what its VMs consume in VMs, vCPUs and
 * memory against the pool's capacity, and how many more VMs of a given load fit. It also checks
 * how tagged datastore limits are clamped and how a machine profile divides into a capacity.
 * ConsumingVM stores a VM with processor and memory parts and a server definition. It then links
 * the parts to the VM and the definition to the pool with plain SQL rows, which is the chain the
 * summary reads. Every row made is recorded, so Dispose can remove the relation rows first and
 * then the records in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Tests
{
    /// <summary>
    /// A sub resource pool's accounting as the provider base does it before it places a VM: the
    /// VMs that consume the pool (their vCPUs, memory, count) against the pool's capacity, how many
    /// more VMs of a size fit, and the limit check that refuses a pool already overrun.
    /// </summary>
    [Collection("pvminf")]
    public class ResourcePoolTests : IDisposable
    {
        /// <summary>The rows a test made, deleted when it ends: the records, then the relations of these ids.</summary>
        private readonly List<Action<Transaction>> made = new List<Action<Transaction>>();
        /// <summary>
        /// Ids whose rows in the two relation tables are deleted on Dispose: each VM as a machine,
        /// and the sub pool as the consuming pool.
        /// </summary>
        private readonly List<Guid> related = new List<Guid>();

        public void Dispose()
        {
            using (var connection = new SqlConnection(ConfigurationDatabase.ConnectionString))
            {
                connection.Open();
                foreach (Guid id in related)
                {
                    // One command clears both tables for an id, so the same list serves the VMs
                    // and the sub pool. The relations go before the records, so none is left
                    // pointing at a deleted row.
                    var command = new SqlCommand("DELETE FROM TBL_MachineRelation WHERE MachineId = @id; DELETE FROM TBL_ResourceConsumptionRelation WHERE ResourcePoolId = @id", connection);
                    command.Parameters.AddWithValue("@id", id);
                    command.ExecuteNonQuery();
                }
            }
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                // The delete actions run in the order they were added, all in one transaction.
                made.ForEach(delete => delete(transaction));
                transaction.Commit();
            }
        }

        private static ResourcePool Pool(ResourceType type, long capacity)
        {
            return new ResourcePool { Type = type, Capacity = capacity };
        }

        private Machine ConsumingVM(ResourcePoolCompound pool, int vcpus, int memory)
        {
            var vm = new Machine { Name = "vm-" + Guid.NewGuid().ToString("N"), Type = MachineType.VM, PowerStatus = PowerStatus.ON };
            var cpu = new Parts { Type = PartsType.Processor, Quantity = vcpus };
            var ram = new Parts { Type = PartsType.Memory, Quantity = memory };
            var definition = new ServerDefinition();
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Machine>().Create(vm);
                transaction.GetDao<ConfigurationManagement.Dao.Parts>().Create(cpu);
                transaction.GetDao<ConfigurationManagement.Dao.Parts>().Create(ram);
                definition.MachineId = vm.Identifier;
                transaction.GetDao<ConfigurationManagement.Dao.ServerDefinition>().Create(definition);
                transaction.Commit();
            }
            // Cleanup is registered right after the records are committed and before the relation
            // rows are written, so a failing insert still leaves them to be deleted.
            related.Add(vm.Identifier);
            made.Add(t => t.GetDao<ConfigurationManagement.Dao.ServerDefinition>().Delete(definition));
            made.Add(t => t.GetDao<ConfigurationManagement.Dao.Parts>().Delete(new[] { cpu, ram }));
            made.Add(t => t.GetDao<ConfigurationManagement.Dao.Machine>().Delete(vm));
            using (var connection = new SqlConnection(ConfigurationDatabase.ConnectionString))
            {
                connection.Open();
                foreach (Parts parts in new[] { cpu, ram })
                {
                    // The processor and memory parts' quantities, 2 and 1024 in the first call,
                    // are what the summary reports as consumed vCPUs and memory, reached through
                    // these rows.
                    var relation = new SqlCommand("INSERT INTO TBL_MachineRelation (MachineId, TargetId) VALUES (@machine, @parts)", connection);
                    relation.Parameters.AddWithValue("@machine", vm.Identifier);
                    relation.Parameters.AddWithValue("@parts", parts.Identifier);
                    relation.ExecuteNonQuery();
                }
                // The pool consumes the VM through its server definition, not through the machine
                // row itself.
                var consumption = new SqlCommand("INSERT INTO TBL_ResourceConsumptionRelation (ResourcePoolId, TargetId) VALUES (@pool, @definition)", connection);
                consumption.Parameters.AddWithValue("@pool", pool.Identifier);
                consumption.Parameters.AddWithValue("@definition", definition.Identifier);
                consumption.ExecuteNonQuery();
            }
            return vm;
        }

        [Fact]
        public void ASubPoolCountsItsVMsAgainstItsCapacityAndRefusesWhenOverrun()
        {
            var top = new ResourcePoolCompound { Name = "top-" + Guid.NewGuid().ToString("N"), OwnerId = Guid.NewGuid() };
            var sub = new ResourcePoolCompound { Name = "sub" };
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var pools = transaction.GetDao<ConfigurationManagement.Dao.ResourcePoolCompound>();
                pools.Create(top);
                // The sub pool's parent id is the top pool's identifier, which exists only after
                // the top pool is created.
                sub.ParentId = top.Identifier;
                pools.Create(sub);
                transaction.Commit();
            }
            related.Add(sub.Identifier);
            made.Add(t => t.GetDao<ConfigurationManagement.Dao.ResourcePoolCompound>().Delete(new[] { sub, top }));
            // Capacity: 3 VMs, 4 vCPUs and 4096 memory.
            sub.ResourcePools.Add(Pool(ResourceType.VM, 3));
            sub.ResourcePools.Add(Pool(ResourceType.Vcpu, 4));
            sub.ResourcePools.Add(Pool(ResourceType.Memory, 4096));
            Machine first = ConsumingVM(sub, 2, 1024);

            ResourcePoolSummary summary = ResourceUtility.GetResourcePoolSummary(sub);
            Dictionary<string, long> consumed = summary.Consumed.GetNameAndValues();
            // One VM with 2 vCPUs and 1024 memory: consumed is 1, 2 and 1024, and 4 minus 2 leaves
            // 2 vCPUs.
            Assert.Equal(1, consumed["VM"]);
            Assert.Equal(2, consumed["vCPU"]);
            Assert.Equal(1024, consumed["Memory"]);
            Assert.Equal(2, summary.Remaining.GetNameAndValues()["vCPU"]);

            var load = new ResourceSet();
            load.AddVM(1);
            load.AddVcpu(2);
            load.AddMemory(1024);
            List<string> short1;
            // The pool has 2 VMs, 2 vCPUs and 3072 memory left. Against a load of 1, 2 and 1024
            // these allow 2, 1 and 3 VMs, and the smallest, 1, wins.
            Assert.Equal(1, summary.GetAvailableCount(load, out short1));
            load.AddVcpu(1);
            // With 3 vCPUs per VM, the 2 remaining allow 0, and only vCPU is named as short.
            Assert.Equal(0, summary.GetAvailableCount(load, out short1));
            Assert.Equal(new[] { "vCPU" }, short1);

            ConsumingVM(sub, 3, 1024);
            summary = ResourceUtility.GetResourcePoolSummary(sub);
            // A second VM with 3 vCPUs makes 5 against 4, so the remainder goes negative rather
            // than stopping at zero.
            Assert.Equal(-1, summary.Remaining.GetNameAndValues()["vCPU"]);
            load = new ResourceSet();
            load.AddVM(1);
            // A load of one VM alone asks for no vCPU, so the overrun does not limit it, and the
            // single remaining VM slot gives 1.
            Assert.Equal(1, summary.GetAvailableCount(load, out short1));
        }

        [Fact]
        public void TaggedDatastoreLimitsAreClampedToTheTotalAndUnknownTagsAddNoLoad()
        {
            var pool = new ResourcePoolCompound { Name = "sub", ParentId = Guid.NewGuid() };
            var capacity = new ResourceSet();
            capacity.AddDatastore(100);
            capacity.AddTaggedDatastore("gold", 150);
            var consumed = new ResourceSet();
            consumed.AddDatastore(40);
            consumed.AddTaggedDatastore("gold", 40);
            // The summary is built in memory from the given sets, with no database rows.
            var summary = new ResourcePoolSummary(pool, capacity, new ResourceSet(), consumed, consumed, new ResourceSet(), new HashSet<string>());

            // The gold limit of 150 is clamped to the total datastore of 100 in the adjusted
            // capacity. The raw capacity keeps 150, and the remainder, 110, is 150 less the 40
            // consumed.
            Assert.Equal(100, summary.AdjustedCapacity.GetTaggedDatastore("gold"));
            Assert.Equal(150, summary.Capacity.GetTaggedDatastore("gold"));
            Assert.Equal(110, summary.Remaining.GetTaggedDatastore("gold"));

            var load = new ResourceSet();
            load.AddDatastore(30);
            load.AddTaggedDatastore("silver", 500);
            List<string> notEnough;
            // The 60 datastore left, over 30 per VM, gives 2; the silver tag has no capacity and
            // adds no load.
            Assert.Equal(2, summary.GetAvailableCount(load, out notEnough));
            // 111 exceeds the 110 left for gold, while a tag with no limit accepts any amount.
            Assert.False(summary.CheckTagLimitDatastore(new HashSet<string> { "gold" }, 111));
            Assert.True(summary.CheckTagLimitDatastore(new HashSet<string> { "silver" }, 1000));
        }

        [Fact]
        public void AProfilesVMsFitByTheScarcestResourceAndRawDisksTakeNoDatastore()
        {
            var profile = new MachineProfile
            {
                CpuProfile = new ResourceAllocationBase { VirtualQuantity = 2 },
                MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 1024 },
                StorageProfiles = new[] { new StorageProfile { Size = 100 }, new StorageProfile { Size = 500, DiskType = DiskType.Raw } },
            };
            var vm = new ResourceSet(profile);
            // The raw disk's 500 takes no datastore, so only the 100 counts.
            Assert.Equal(2, vm.GetResource(ResourceType.CpuNumberFactor));
            Assert.Equal(100, vm.GetResource(ResourceType.Datastore));

            var capacity = new ResourceSet();
            capacity.AddVM(10);
            capacity.AddVcpu(7);
            capacity.AddMemory(8192);
            capacity.AddDatastore(1000);
            // 7 vCPUs over 2 give 3, below memory 8192 over 1024 = 8 and datastore 1000 over 100 =
            // 10, so 3 VMs fit.
            Assert.Equal(3, capacity.Divide(vm));
            capacity.AddMemory(-6144);
            // Cutting memory to 2048 makes it the scarcest resource, at 2.
            Assert.Equal(2, capacity.Divide(vm));
        }
    }
}
