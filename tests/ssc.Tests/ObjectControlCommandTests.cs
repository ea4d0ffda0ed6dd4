/*
 * Exercises the custom-object commands on one object and one machine that are written straight to
 * the configuration store. The object is related to the machine, given a status and unrelated
 * again. It is then related both ways and deleted, which has to take away every relation row that
 * names it. Each step is checked through the server client, and the last step is checked with a
 * SQL count on the relation table.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>add-relate object, set-object-status, delete-relate object and object delete against the management server's stand-in.</summary>
    [Collection("console")]
    public class ObjectControlCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AnObjectIsRelatedToAMachineTakesAStatusAndIsUnrelated()
        {
            using (var server = new ManagementServer())
            {
                // Type is a free string here, "UPS", unlike the enum-typed machine.
                var customObject = new Model.CustomObject { Identifier = Guid.NewGuid(), Name = "ups-" + Guid.NewGuid().ToString("N"), Type = "UPS" };
                var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = "srv-" + Guid.NewGuid().ToString("N"), Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                ZenvoNor.Tests.MadeRows.Note(machine.Name);
                // Both rows commit together, outside any ambient transaction, so the commands can
                // find them by name.
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.CustomObject>().Create(customObject);
                    transaction.GetDao<Dao.Machine>().Create(machine);
                    transaction.Commit();
                }
                string output, error;

                // "machine" gives the target's kind, and "-dir forward" makes a one-way relation.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "add-relate", "object", customObject.Name, "-dest", machine.Name, "machine", "-dir", "forward"), error);
                // A relation to a machine is recorded with RelationType PhysicalMachine and the
                // machine's identifier.
                Assert.Contains(server.Client.QueryCustomObjectDetail(customObject.Identifier).RelationSetting,
                    r => r.Identifier == machine.Identifier && r.RelationType == IntegratedTopologyNodeType.PhysicalMachine);

                // The status name "Faulted" is stored as HardwareStatus.Faulted on the object.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "set-object-status", "Faulted", "-name", customObject.Name), error);
                Assert.Equal(HardwareStatus.Faulted, server.Client.EnumerateCustomObjectAll().Single(c => c.Identifier == customObject.Identifier).HardwareStatus);

                // delete-relate gives no direction, and the object is left with no relations.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "delete-relate", "object", customObject.Name, "-dest", machine.Name, "machine"), error);
                Assert.Empty(server.Client.QueryCustomObjectDetail(customObject.Identifier).RelationSetting);

                // Related again both ways, then deleted: it goes with the relations that name it.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "add-relate", "object", customObject.Name, "-dest", machine.Name, "machine", "-dir", "both"), error);
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "object", "delete", "-name", customObject.Name), error);
                Assert.DoesNotContain(server.Client.EnumerateCustomObjectAll(), c => c.Identifier == customObject.Identifier);
                // The count goes straight to the relation table, because no client call lists rows
                // where the object is the target.
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                using (var command = new System.Data.SqlClient.SqlCommand("SELECT COUNT(*) FROM TBL_CustomObjectRelation WHERE ObjectId = @Id OR TargetId = @Id", transaction.Connection, transaction.DbTransaction))
                {
                    // The one @Id value is used in both conditions, so rows with the object on
                    // either end are counted.
                    command.Parameters.AddWithValue("@Id", customObject.Identifier);
                    Assert.Equal(0, Convert.ToInt32(command.ExecuteScalar()));
                }
            }
        }
    }
}
