/*
 * Checks that cost reservations on a VM server are bounded by the capacity of the machine it is
 * installed on, less the cost of its powered-on VMs. The test stores the host, two VMs and the VM
 * server's manager through the DAO layer, and links the VMs to the manager with plain SQL rows. It
 * then reserves and releases costs through the shared CostReservation instance, and Dispose
 * removes the rows afterwards.
 */
using System;
using System.Data.SqlClient;
using Xunit;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.Tests;

namespace ZenvoNor.Provider.Tests
{
    /// <summary>
    /// Reserving the cost of virtual machines on a VM server against its capacity, as a
    /// provider's create and move operations do: the server's running VMs count, reservations
    /// add up and a released ticket frees its cost.
    /// </summary>
    [Collection("pvminf")]
    public class CostReservationTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps the host's name distinct on every run; its Capacity of 10 is the limit
        /// the reservations are checked against.
        /// </summary>
        private readonly Machine host = new Machine { Name = "esx-" + Guid.NewGuid().ToString("N"), Capacity = 10 };
        /// <summary>
        /// This powered-on VM's cost of 4 counts toward the server's load from the start, while the
        /// stopped VM's 3 counts only once it is reserved.
        /// </summary>
        private readonly Machine running = new Machine { Name = "vm-on", Capacity = 4, PowerStatus = PowerStatus.ON };
        private readonly Machine stopped = new Machine { Name = "vm-off", Capacity = 3, PowerStatus = PowerStatus.OFF };
        private readonly Manager vmServer = new Manager();

        /// <summary>Deletes the test's rows: the VM server's manager with its relations, and the machines.</summary>
        public void Dispose()
        {
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ConfigurationManagement.Dao.Manager>().Delete(vmServer);
                var machines = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                foreach (Machine machine in new[] { host, running, stopped })
                    machines.Delete(machine);
                transaction.Commit();
            }
        }

        [Fact]
        public void CostsAreReservedUpToTheServersCapacityLessItsRunningVMs()
        {
            vmServer.HostName = host.Name;
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var machines = transaction.GetDao<ConfigurationManagement.Dao.Machine>();
                machines.Create(host);
                machines.Create(running);
                machines.Create(stopped);
                // The host's identifier is read after Create, so the VM server points at the
                // stored host row whose capacity bounds the reservations.
                vmServer.InstalledMachineId = host.Identifier;
                transaction.GetDao<ConfigurationManagement.Dao.Manager>().Create(vmServer);
                transaction.Commit();
            }
            using (var connection = new SqlConnection(ConfigurationDatabase.ConnectionString))
            {
                connection.Open();
                foreach (Machine vm in new[] { running, stopped })
                {
                    // The VM-to-server relations are written after the commit, so both ids already
                    // exist in the database.
                    var command = new SqlCommand("INSERT INTO TBL_ManagerRelation (ManagerId, TargetId) VALUES (@manager, @target)", connection);
                    command.Parameters.AddWithValue("@manager", vmServer.Identifier);
                    command.Parameters.AddWithValue("@target", vm.Identifier);
                    command.ExecuteNonQuery();
                }
            }

            CostReservationTicket first;
            CostReservationTicket second;
            // Trace: 4 running plus 5 is 9, within 10; another 2 would make 11, so it is refused
            // and the total stays 9.
            Assert.True(CostReservation.Instance.Reserve(vmServer, 5, out first));
            Assert.False(CostReservation.Instance.Reserve(vmServer, 2, out second));
            Assert.Equal(9, CostReservation.Instance.GetTotalCost(vmServer));

            CostReservation.Instance.Unreserve(first);
            // After releasing the 5 the load is 4; 2 more make 6, reserving the stopped VM adds
            // its 3 to make 9, and a further 2 would exceed 10.
            Assert.True(CostReservation.Instance.Reserve(vmServer, 2, out second));
            Assert.True(CostReservation.Instance.Reserve(vmServer, stopped));
            Assert.False(CostReservation.Instance.Reserve(vmServer, 2, out first));
            CostReservation.Instance.Unreserve(second);
            CostReservation.Instance.Unreserve(vmServer, stopped);
            // Releasing the ticket and the stopped VM's reservation leaves only the running VM's
            // 4.
            Assert.Equal(4, CostReservation.Instance.GetTotalCost(vmServer));
        }
    }
}
