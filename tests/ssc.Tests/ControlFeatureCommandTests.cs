/*
 * Creates a managed server machine with a unique name, then runs ssc's control-features commands
 * against it through a ManagementServer made for the test: disable, show, enable, show. Each run's
 * error text serves as the assertion message, and the two show runs compare the listing before and
 * after enable.
 */
using System;
using Xunit;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>control-features disable, show and enable against the management server's stand-in, for a machine found by its resource-view path.</summary>
    [Collection("console")]
    public class ControlFeatureCommandTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void ADisabledFeatureIsShownForItsMachineUntilEnabled()
        {
            using (var server = new ManagementServer())
            {
                var machine = new Model.Machine { Identifier = Guid.NewGuid(), Name = "fm-" + Guid.NewGuid().ToString("N"), Type = MachineType.Server, ManagedStatus = ManagedStatus.Managed };
                ZenvoNor.Tests.MadeRows.Note(machine.Name);
                // Suppress keeps the insert out of any ambient System.Transactions transaction, so
                // its Commit stands on its own before ssc runs.
                using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
                using (ConfigurationManagement.Transaction transaction = ConfigurationManagement.Cmdb.Default.GetTransaction())
                {
                    transaction.GetDao<Dao.Machine>().Create(machine);
                    transaction.Commit();
                }
                string output, error;

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "control-features", "disable", "PowerControl", "-component", "OutOfBand", "-machine", machine.Name), error);
                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "control-features", "show", "-machine", machine.Name), error);
                // show prints one field per line, with the labels padded to the same width, so
                // each label is matched with its spaces and colon.
                Assert.Contains("FunctionName  : PowerControl", output);
                Assert.Contains("ComponentName : OutOfBand", output);
                Assert.Contains("MachineName   : " + machine.Name, output);

                Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "control-features", "enable", "PowerControl", "-component", "OutOfBand", "-machine", machine.Name), error);
                Assert.Equal(Program.Success, Ssc.Run(ssc, out output, out error, "control-features", "show", "-machine", machine.Name));
                // After enable, the feature entry is gone, so the machine's name no longer appears
                // in the listing at all.
                Assert.DoesNotContain(machine.Name, output);
            }
        }
    }
}
