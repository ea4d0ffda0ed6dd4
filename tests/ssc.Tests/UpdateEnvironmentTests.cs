/*
 * Runs update environment -maintenance with scripted console input, then checks in a separate unit
 * of work that the configuration database holds the entered key with value 30. The console
 * collection keeps tests that swap Console.In from running in parallel, because Console.In is
 * process-wide.
 */
using System;
using System.IO;
using Xunit;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>update environment -maintenance: the key added at its prompt is stored in the configuration database.</summary>
    [Collection("console")]
    public class UpdateEnvironmentTests
    {
        private readonly CommandTable ssc = new CommandTable();

        [Fact]
        public void AKeyAddedInMaintenanceModeIsStored()
        {
            string key = "ssc-test-" + Guid.NewGuid().ToString("N"), output, error;
            using (new ManagementServer())
            {
                TextReader oldIn = Console.In;
                // Answers the prompts in order with 2, the unique key, 30 and q. The stored value
                // asserted below is this 30.
                Console.SetIn(new StringReader("2\n" + key + "\n30\nq\n"));
                try
                {
                    Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, "update", "environment", "-maintenance"), error);
                }
                finally
                {
                    Console.SetIn(oldIn);
                }
            }
            VirtualCommandTests.Change(t =>
            {
                var dao = t.GetDao<Dao.GeneralParameter>();
                var stored = dao.Read(key);
                Assert.NotNull(stored);
                Assert.Equal("30", stored.Value);
                dao.Delete(stored);
            });
        }
    }
}
