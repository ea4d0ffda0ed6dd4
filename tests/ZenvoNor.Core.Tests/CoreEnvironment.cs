/*
 * Prepares, once per test run, what the core reads at start: a temp folder holding one vendor's
 * trap event definitions, and registry values that name that folder and the SQL Server connection.
 * It also prepares a database built from the pvminf.sql script that sits beside the test binaries.
 * The static constructor writes the files and registry keys before any instance exists. xUnit then
 * creates a single instance for the "core" collection, and that instance's constructor runs the
 * script with retries. Test classes that name this collection share the fixture and run one after
 * another.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ZenvoNor.Core.Tests
{
    /// <summary>
    /// What the management server hands the core at start: the configuration folder (with the
    /// vendors' trap event data) and the configuration DB, here the SQL Server stand-in on this
    /// machine with pvminf made from the shipped schema script; both named in this run's own
    /// Mono registry.
    /// </summary>
    public class CoreEnvironment
    {
        internal const string Enterprise = "1.3.6.1.4.1.9999";

        /// <summary>
        /// The process id in the name keeps concurrent runs on one machine from sharing folders or
        /// registry data.
        /// </summary>
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "core-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        /// <summary>
        /// Defines one vendor under Enterprise. Its sources take the event number from binding .1
        /// through the regex, the message from .2 and the device location from .3, and ev-30 also
        /// reads a disk volume node from .2. SnmpTrapTests build their traps against exactly these
        /// OIDs and formats.
        /// </summary>
        private const string VendorXml = @"<TrapEventData>
  <Vendor Enterprise='1.3.6.1.4.1.9999' OidTrimNumber='1' Encoding='utf-8'>
    <Source Name='EventId' Format='ev-{0}'><Param Oid='1.3.6.1.4.1.9999.1' Value='VariableBindings' Regex='code=(\d+)' Index='0'/></Source>
    <Source Name='LogMessage' Format='{0} from {1}'><Param Oid='' Value='EventName' Regex='' Index='0'/><Param Oid='' Value='AgentAddress' Regex='' Index='0'/></Source>
    <Source Name='Message' Format='{0}'><Param Oid='1.3.6.1.4.1.9999.2' Value='VariableBindings' Regex='' Index='0'/></Source>
    <Source Name='DeviceLocation' Format='{0}'><Param Oid='1.3.6.1.4.1.9999.3' Value='VariableBindings' Regex='' Index='0'/></Source>
    <Event Id='ev-17' Message='Fan failure' Category='TargetDown' Severity='major'/>
    <Event Id='ev-30' Message='Volume fault' Category='TargetDown' Severity='critical'>
      <Node Type='DiskVolume' CmdbData='IDHEX' Format='{0}'><Param Oid='1.3.6.1.4.1.9999.2' Value='VariableBindings' Regex='' Index='0'/></Node>
    </Event>
  </Vendor>
</TrapEventData>";

        static CoreEnvironment()
        {
            // Points Mono's registry at a folder under Root, so the keys written below stay with
            // this run.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Directory.CreateDirectory(Path.Combine(Root, "conf", "snmptrap"));
            File.WriteAllText(Path.Combine(Root, "conf", "snmptrap", "vendor.xml"), VendorXml);
            // ConfPath names the conf folder written above; TrapEventFolder returns its snmptrap
            // subfolder.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM"))
            {
                key.SetValue("ConfPath", Path.Combine(Root, "conf"));
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\Information\SQLServer"))
            {
                key.SetValue("HostName", "127.0.0.1");
                key.SetValue("InstanceName", "SQLEXPRESS");
                key.SetValue("Account", "sa");
                // The password is stored in the form that ZenvoNor.Encoding.Encode returns, not as
                // typed.
                key.SetValue("Password", ZenvoNor.Encoding.Encode("sa"));
                key.SetValue("WindowsAuthentication", 0);
            }
        }

        public CoreEnvironment()
        {
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pvminf.sql"));
            // Allows up to five attempts, a second apart, for a server that is not ready yet. The
            // filter catches attempts 1 to 4, so the fifth SqlException escapes and fails the
            // fixture.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (var connection = new SqlConnection(@"Data Source=127.0.0.1\SQLEXPRESS;User ID=sa;Password=sa"))
                    {
                        connection.Open();
                        using (var command = new SqlCommand(script, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    // Returns after the first attempt that runs the script without error.
                    return;
                }
                catch (SqlException) when (attempt < 5)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        internal static string TrapEventFolder
        {
            get { return Path.Combine(Root, "conf", "snmptrap"); }
        }
    }

    /// <summary>
    /// Ties the fixture to the collection name that each test class gives in its Collection
    /// attribute.
    /// </summary>
    [CollectionDefinition("core")]
    public class CoreCollection : ICollectionFixture<CoreEnvironment>
    {
    }
}
