using System;
using System.ServiceModel;
using Caltetix.UniversalConnectorService;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The management server's stand-in, open at the address of app.config while the test holds
    /// it, on pvminf of the SQL Server stand-in; Client reaches it as the test's own caller.
    /// </summary>
    internal sealed class ManagementServer : IDisposable
    {
        private const string Address = "net.tcp://127.0.0.1:26179/UniversalConnectorServer";

        private readonly ServiceHost host;

        public ManagementServer()
        {
            Database.Prepare();
            this.host = new ServiceHost(global::ManagementServer.ServiceType.Build());
            this.host.AddServiceEndpoint(typeof(IUniversalConnectorServer), new NetTcpBinding(SecurityMode.None), Address);
            this.host.Open();
            this.Client = new UniversalConnectorServerClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(Address));
        }

        public UniversalConnectorServerClient Client { get; private set; }

        public void Dispose()
        {
            this.Client.Abort();
            this.host.Close();
            // Mono's service model leaves the ambient transaction of the in-process calls on the
            // test's thread, where the tests that open the configuration database themselves
            // would enlist in it.
            System.Transactions.Transaction.Current = null;
            // The rows the test made, noted by a token of their names.
            ZenvoNor.Tests.MadeRows.DeleteNoted();
        }
    }
}
