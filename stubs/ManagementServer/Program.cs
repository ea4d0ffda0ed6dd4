// Stand-in for the management server (the service behind IUniversalConnectorServer), which is not
// rebuilt: a WCF host on this machine that serves the operations the project's code calls on the
// configuration database pvminf (UniversalConnectorServer) and answers every other one with a fault.
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using Caltetix.UniversalConnectorService;

namespace ManagementServer
{
    internal static class Program
    {
        /// <summary>Opens the service on the addresses of the settings NetTcpAddress and HttpAddress and runs until stopped.</summary>
        private static int Main(string[] args)
        {
            using (ServiceHost host = new ServiceHost(ServiceType.Build()))
            {
                ServiceBehaviorAttribute behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
                behavior.InstanceContextMode = InstanceContextMode.PerCall;
                behavior.ConcurrencyMode = ConcurrencyMode.Multiple;
                behavior.IncludeExceptionDetailInFaults = true;
                NetTcpBinding tcp = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
                BasicHttpBinding http = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
                host.AddServiceEndpoint(typeof(IUniversalConnectorServer), tcp, ConfigurationManager.AppSettings["NetTcpAddress"]);
                host.AddServiceEndpoint(typeof(IUniversalConnectorServer), http, ConfigurationManager.AppSettings["HttpAddress"]);
                host.Open();
                foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                {
                    Console.WriteLine("Management server stand-in listening on {0}", endpoint.Address);
                }
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
