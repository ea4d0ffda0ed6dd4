using System;
using System.Diagnostics;
using Xunit;
using Model = ZenvoNor.Model;

namespace ZenvoNor.Core.Tests
{
    /// <summary>The core example, run as its users run it, against the configuration DB of these tests.</summary>
    [Collection("core")]
    public class CoreExampleTests : IDisposable
    {
        public void Dispose()
        {
            PolicyAnalysisTests.DeleteMade();
        }

        [Fact]
        public void TheEventAboutTheMachineIsAnalysedIntoItsPolicysJobAndOneHousekeepingPassRuns()
        {
            Model.Machine machine = PolicyAnalysisTests.MachineUnderPolicy(PolicyAnalysisTests.Reboot(
                new Model.PolicySetting { ProviderId = "SNMPEventLogService", EventId = "ev-17", Description = "Fan failure" }));
            var start = new ProcessStartInfo("mono", "CoreExample.exe " + machine.Name + " ev-17")
            {
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                Assert.True(process.ExitCode == 0, output);
                // The licences as the management server answers them (its stand-in, or none reached, holds none): the SNMP trap manager stays unloaded.
                Assert.Contains("licences of the management server: Unknown", output);
                Assert.Contains("module SNMPTrapManager: not loaded, it needs the licence OptionLicense1", output);
                Assert.Contains("action RebootMachine (reboot): Machine", output);
                Assert.Contains("  Machine = " + machine.Name + Environment.NewLine, output);
                Assert.Contains("housekeeping: one pass run", output);
            }
        }
    }
}
