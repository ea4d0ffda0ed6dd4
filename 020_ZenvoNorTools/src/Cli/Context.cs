using System;
using System.ServiceModel;

namespace ZenvoNor.Tools
{
    /// <summary>
    /// The command line's connection to the management server: one client, made by Connect from
    /// the endpoint "NetTcpBinding_IUniversalConnectorServer" of ssc.exe.config.
    /// </summary>
    internal sealed class Context
    {
        public const string EndpointName = "NetTcpBinding_IUniversalConnectorServer";

        private static readonly Context instance = new Context();

        private UniversalConnectorServerClient proxy;

        private Context()
        {
        }

        public static Context Instance
        {
            get { return instance; }
        }

        /// <summary>The management-server client; connects on first use.</summary>
        public UniversalConnectorServerClient Proxy
        {
            get
            {
                if (this.proxy == null)
                {
                    this.Connect();
                }
                return this.proxy;
            }
        }

        /// <summary>Opens the client on the configured endpoint.</summary>
        public void Connect()
        {
            if (this.proxy != null && this.proxy.State == CommunicationState.Opened)
            {
                return;
            }
            this.Disconnect();
            var client = new UniversalConnectorServerClient(EndpointName);
            client.Open();
            // Mono's service model leaves an ambient transaction on the thread that opened the
            // client; the commands' own configuration DB sessions would enlist in it and their
            // writes be rolled back.
            System.Transactions.Transaction.Current = null;
            this.proxy = client;
        }

        public void Disconnect()
        {
            if (this.proxy == null)
            {
                return;
            }
            try
            {
                if (this.proxy.State == CommunicationState.Faulted)
                {
                    this.proxy.Abort();
                }
                else
                {
                    this.proxy.Close();
                }
            }
            catch (CommunicationException)
            {
                this.proxy.Abort();
            }
            catch (TimeoutException)
            {
                this.proxy.Abort();
            }
            this.proxy = null;
        }
    }
}
