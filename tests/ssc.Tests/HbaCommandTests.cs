/*
 * Runs HBA and indication filter commands against a ManagementServer, creating and removing the
 * rows they need directly through VirtualCommandTests.Change and the DAOs. The first test builds a
 * disk array with controller ctl0 and a machine whose parts group holds an HBA port. It then sets
 * the HBA on the controller, shows the path, releases it, checks that a second release fails, and
 * sees the path lose its controller and array. The second test registers indication filters,
 * unregisters one manager's filter by host name, and checks that a repeat fails. Each test deletes
 * what it created, event history included.
 */
using System;
using System.Linq;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The HBA and indication filter commands against the management server's stand-in: an HBA set on
    /// a disk array's controller is the machine's path to it, and the filters of the SMI-S managers.
    /// </summary>
    [Collection("console")]
    public class HbaCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AnHbaSetOnAControllerIsTheMachinesPathToTheArrayUntilReleased()
        {
            using (new ManagementServer())
            {
                // The random eight-hex-digit name is unique per run; its first six characters also
                // end the WWPN and WWNN, so the addresses differ between runs too.
                string name = Guid.NewGuid().ToString("N").Substring(0, 8);
                string wwpn = "21000024ff" + name.Substring(0, 6);
                var machine = new Model.Machine { Name = "hba-" + name, Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                var array = new DiskArray { Name = "array-" + name, Type = "iStorage", ManagedStatus = ManagedStatus.Managed, SerialNumber = name };
                var hardware = new PartsGroup { Name = "hw" };
                var port = new Parts { Type = PartsType.Hba, Address = wwpn, Location = "PCI 1" };
                // All rows are created in one Change call. The two Relate calls put both the
                // machine and the HBA port into the same parts group, which ties the port to the
                // machine.
                VirtualCommandTests.Change(t =>
                {
                    t.GetDao<Dao.DiskArray>().Create(array);
                    t.GetDao<Dao.DiskController>().Create(new DiskController { DiskArrayId = array.Identifier, Name = "ctl0", Number = 0 });
                    t.GetDao<Dao.Machine>().Create(machine);
                    t.GetDao<Dao.PartsGroup>().Create(hardware);
                    t.GetDao<Dao.Parts>().Create(port);
                    VirtualCommandTests.Relate(t, "PartsGroup", hardware.Identifier, machine.Identifier);
                    VirtualCommandTests.Relate(t, "PartsGroup", hardware.Identifier, port.Identifier);
                });
                string output, error;

                // set hba gets the WWPN in upper case while the part was stored in lower case, so
                // set matches the address without regard to case.
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "set", "hba", "array-" + name, "ctl0", wwpn.ToUpper(), "-wwnn", "20000024ff" + name.Substring(0, 6)), error);
                Assert.StartsWith("JOB-", output);
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "show", "diskarraypath", "-machine", machine.Name), error);
                // The path line gives machine, location, WWNN/WWPN, controller and array,
                // separated by commas.
                Assert.Contains(machine.Name + ",PCI 1,20000024ff" + name.Substring(0, 6) + "/" + wwpn + ",ctl0,array-" + name, output);

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "release", "hba", "array-" + name, "ctl0", wwpn), error);
                // A second release of the same WWPN on ctl0 fails, because it is no longer set
                // there.
                Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "release", "hba", "array-" + name, "ctl0", wwpn));
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "show", "diskarraypath", "-machine", machine.Name), error);
                // After release the machine still lists its HBA, but the controller and array
                // fields are empty, so the line ends in ",," before the newline. Carriage returns
                // are stripped so the match works with either line ending.
                Assert.Contains(machine.Name + ",PCI 1,20000024ff" + name.Substring(0, 6) + "/" + wwpn + ",,\n", output.Replace("\r", ""));
                VirtualCommandTests.Change(t =>
                {
                    // The relation rows of the parts group are deleted with a SQL command on the
                    // Change transaction's connection and transaction, before the parts, group and
                    // machine they link.
                    using (var command = new System.Data.SqlClient.SqlCommand("DELETE FROM TBL_PartsGroupRelation WHERE PartsGroupId = @Id", t.Connection, t.DbTransaction))
                    {
                        command.Parameters.AddWithValue("@Id", hardware.Identifier);
                        command.ExecuteNonQuery();
                    }
                    t.GetDao<Dao.Parts>().Delete(port);
                    t.GetDao<Dao.PartsGroup>().Delete(hardware);
                    t.GetDao<Dao.Machine>().Delete(machine);
                    var controllers = t.GetDao<Dao.DiskController>().Enumerate(array).ToList();
                    // Event history entries whose TargetId is one of this array's controllers are
                    // deleted before the controllers themselves.
                    t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => controllers.Any(c => c.Identifier == e.TargetId)).ToList());
                    t.GetDao<Dao.DiskController>().Delete(controllers);
                    t.GetDao<Dao.DiskArray>().Delete(array);
                });
            }
        }

        [Fact]
        public void AnIndicationFilterRegisteredOnTheSmisManagersIsUnregisteredOnceByItsAddress()
        {
            using (new ManagementServer())
            {
                string host = "smis-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // The manager's host name is unique per run and is the address that unregister
                // filter takes.
                var manager = new Manager { HostName = host, Type = ManagerType.SmisService, Url = new Uri("https://" + host + ":5989/") };
                VirtualCommandTests.Change(t => t.GetDao<Dao.Manager>().Create(manager));
                string output, error;
                try
                {
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "indication", "register", "filter"), error);
                    Assert.StartsWith("JOB-", output);
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "indication", "unregister", "filter", host), error);
                    // Unregistering the same host again fails, so a filter is removed only once.
                    Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "indication", "unregister", "filter", host));
                }
                finally
                {
                    VirtualCommandTests.Change(t =>
                    {
                        // Runs in finally, so the host's event history and the manager are removed
                        // even when an assertion fails.
                        t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => e.TargetInformation == host).ToList());
                        t.GetDao<Dao.Manager>().Delete(manager);
                    });
                }
            }
        }
    }
}
