/*
 * Checks a console client's connection to the fake TestService: what Connect loads, how resource
 * notices reach the client's event, how refused or lost connections end, what the remote console
 * prints and how accounts are encoded when a configuration is sent. Every test gets the
 * ConsoleHost shared across the "console" collection and calls Restore so that notices reach its
 * client. Because the host lives for the whole collection, tests that change the service's state
 * or subscribe handlers undo it in finally.
 */
using System;
using System.Linq;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// Connecting to a service: version, logon and its call back, the notice address, the four
    /// settings and the service configuration; the service's notices refresh the console.
    /// </summary>
    [Collection("console")]
    public class ConnectTests
    {
        private readonly ConsoleHost _Host;

        public ConnectTests(ConsoleHost host)
        {
            _Host = host;
            host.Restore();
        }

        [Fact]
        public void ConnectLoadsTheServiceState()
        {
            ManagementServerManager manager = _Host.Manager;
            Assert.Equal(RmConnectionStatus.Connected, manager.ConnectionStatus);
            // The service records each call as text; the logon carries the user, password and
            // address passed to Client.Set in ConsoleHost.
            Assert.Contains("Logon admin secret 127.0.0.1", _Host.Service.Calls);
            // Connect registered the client's notice address with the service.
            Assert.Contains(_Host.Client.Uri, _Host.Service.NoticeUris);
            // The service's tree holds one group with a single node.
            ServerGroupNode group = (ServerGroupNode)manager.Resources.Root.Nodes.Single();
            Assert.Equal("web01", group.Nodes.Single().Name);
            // Find looks up a performance setting by its id.
            Assert.Equal("Physical Memory Space Ratio (%)", manager.PerformanceSetting.Find(2).Title);
            // The account names come encoded and are shown decoded.
            Assert.Equal("root", manager.ServiceConfiguration.ConnectionSettingInformation.LinuxAccount.UserName);
            // The tree's root holds the same configuration instance, not a copy.
            Assert.Same(manager.ServiceConfiguration, manager.Resources.Root.Configuration);
        }

        [Fact]
        public void ResourceNoticeRefreshesTheTree()
        {
            int changes = 0;
            ResourcesChangedEventHandler handler = () => changes++;
            _Host.Client.ResourcesChanged += handler;
            ServerGroupNode added = new ServerGroupNode { ID = 2, Name = "db" };
            try
            {
                // Changing the service's tree alone does not reach the console; the notice naming
                // the manager's server makes the client reload its tree and raise ResourcesChanged
                // once.
                _Host.Service.Resources.Root.Add(added);
                _Host.Service.Notice(_Host.Client.Uri).NotifyResourcesChange("127.0.0.1");
                Assert.Equal(1, changes);
                Assert.NotNull(_Host.Manager.Resources.Root.Node("db"));
            }
            finally
            {
                // Both sides are undone and a second notice is sent, so the console tree matches
                // the service again for later tests.
                _Host.Client.ResourcesChanged -= handler;
                _Host.Service.Resources.Root.Remove(added);
                _Host.Service.Notice(_Host.Client.Uri).NotifyResourcesChange("127.0.0.1");
            }
        }

        [Fact]
        public void NoticeFromAnUnknownServerIsIgnored()
        {
            int changes = 0;
            ResourcesChangedEventHandler handler = () => changes++;
            _Host.Client.ResourcesChanged += handler;
            try
            {
                // No manager is connected to "elsewhere", so the notice raises no event.
                _Host.Service.Notice(_Host.Client.Uri).NotifyResourcesChange("elsewhere");
                Assert.Equal(0, changes);
            }
            finally
            {
                _Host.Client.ResourcesChanged -= handler;
            }
        }

        [Fact]
        public void RefusedConnectionsEndInLogonError()
        {
            TestService service = _Host.Service;
            // A second manager keeps the refusals away from the shared Manager's state.
            ManagementServerManager other = new ManagementServerManager();
            other.Set("admin", "secret", "127.0.0.1", _Host.ServicePort, RmConnect.Connect);
            try
            {
                // The service normally reports 5.5; 5.4 makes Connect throw the version message
                // and leaves the status at LogonError.
                service.Version = "5.4";
                Exception version = Assert.Throws<ResourceMonitorClientException>(() => other.Connect());
                Assert.Equal(RmClient.ErrVersionUnmatch, version.Message);
                Assert.Equal(RmConnectionStatus.LogonError, other.ConnectionStatus);

                service.Version = "5.5";
                service.LogonResult = false;
                Exception logon = Assert.Throws<ResourceMonitorClientException>(() => other.Connect());
                Assert.Equal(RmClient.ErrLogonError, logon.Message);
            }
            finally
            {
                // The service is shared, so its version and logon answer are reset even when an
                // assertion fails.
                service.Version = "5.5";
                service.LogonResult = true;
            }
        }

        [Fact]
        public void RemoteConsolePrintsWhatTheServiceWrites()
        {
            // Guarded so the remote console is set up only once for the shared client.
            if (!_Host.Client.IsUseRemoteConsole)
                _Host.Client.UseRemoteConsole();
            // A remoting proxy makes the write pass through the channel as a call from the service
            // would.
            RemoteConsole console = (RemoteConsole)Activator.GetObject(typeof(RemoteConsole), _Host.Client.Uri + "/SystemMonitorPerformance/RemoteConsole");
            System.IO.TextWriter stdout = Console.Out;
            System.IO.StringWriter written = new System.IO.StringWriter();
            // Console.Out is put back in finally before the assertion, so a failure never leaves
            // it redirected; the text is printed exactly as given, with no line end added.
            Console.SetOut(written);
            try
            {
                console.WriteLine("gathering started\n");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Equal("gathering started\n", written.ToString());
        }

        [Fact]
        public void LostServiceIsReported()
        {
            ManagementServerManager lost = new ManagementServerManager();
            // FreePort returns a port nothing listens on, so the check cannot connect.
            lost.Set("admin", "secret", "127.0.0.1", ConsoleHost.FreePort(), RmConnect.Connect);
            string reported = null;
            // Other managers may report on the shared client's event, so the handler keeps only a
            // failure of this one.
            LogonCheckedEventHandler handler = (manager, success, message) => { if (manager == lost && !success) reported = message; };
            _Host.Client.EventLogonChecked += handler;
            try
            {
                // The assertions follow without waiting, so ConnectCheck has reported and cleared
                // ConnectChecking before it returns.
                lost.ConnectCheck();
            }
            finally
            {
                _Host.Client.EventLogonChecked -= handler;
            }
            Assert.Equal(RmConnectionStatus.LogonError, lost.ConnectionStatus);
            Assert.NotNull(reported);
            Assert.False(lost.ConnectChecking);
        }

        [Fact]
        public void ServiceConfigurationIsSentWithEncodedAccounts()
        {
            // Working on a copy leaves the shared configuration untouched until it is sent.
            ServiceConfiguration config = _Host.Manager.ServiceConfiguration.Copy();
            config.ConnectionSettingInformation.LinuxAccount.UserName = "monitor";
            config.ConnectionSettingInformation.LinuxAccount.Password = "pw";
            _Host.Manager.SetServiceConfiguration(config);
            // Sent keeps every object the service received, the last being this configuration.
            ServiceConfiguration sent = (ServiceConfiguration)_Host.Service.Sent.Last();
            Assert.Equal("monitor", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptUserName));
            Assert.Equal("pw", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptPassword));
            // The plain password is sent empty and travels only in the encoded field.
            Assert.Equal("", sent.ConnectionSettingInformation.LinuxAccount.Password);
        }
    }
}
