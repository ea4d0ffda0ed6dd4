/*
 * Runs config-export through the console's command table, with InstallDir pointing at the test
 * binaries. It checks the exit code and message for an option given two values, for two component
 * names at once, and for a component that DefineConfigFile.xml does not define. Last, it runs
 * "all" once the PVM key is gone.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// config-export reads the components of DefineConfigFile.xml beside the program and takes
    /// those installed (their registry key present) among the ones asked for.
    /// </summary>
    [Collection("console")]
    public class ConfigExportTests
    {
        private const string PvmKey = @"SOFTWARE\CALTETIX\PVM";

        private readonly CommandTable ssc = new CommandTable();

        public ConfigExportTests()
        {
            // Runs before every test, because xUnit builds a new instance for each one.
            Database.Prepare();
        }

        [Fact]
        public void AComponentIsExportedOnlyWhenInstalledAndItsPartsAreKnown()
        {
            string output, error;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PvmKey))
            {
                key.SetValue("InstallDir", AppDomain.CurrentDomain.BaseDirectory);
            }
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "config-export", "pvm", "-o", "db", "disk", "-s"));
            // "db disk" is refused as the -o value. The message names the option as "-o " with a
            // trailing space.
            Assert.Equal(string.Format(Resource.FormatError, "-o ", "db disk"), error.Trim());
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "config-export", "pvm", "web", "-s"));
            Assert.Equal(string.Format(Resource.FormatError, "ComponentName", "pvm web"), error.Trim());
            // dpm is a component, but DefineConfigFile.xml defines none of that name.
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "config-export", "dpm", "-s"));
            Assert.Equal(Resource.NotExecuteComponent, error.Trim());

            // The key exists here because it was created above, so DeleteSubKeyTree finds it.
            Registry.LocalMachine.DeleteSubKeyTree(PvmKey);
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, "config-export", "all", "-s"));
            // The missing-key message goes to output, while the general failure goes to error.
            Assert.Equal(string.Format(Resource.NotComponentRegKey, "pvm", PvmKey), output.Trim());
            Assert.Equal(Resource.NotExecuteComponent, error.Trim());
        }
    }
}
