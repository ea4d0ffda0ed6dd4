/*
 * Holds one UniversalConnectorServerClient, made lazily, and hands that same instance to every
 * caller until ReleaseClient drops it. Credential must be set before the first GetClient call,
 * because it is copied into the client only when the client is created. ReleaseClient clears the
 * field, so the next GetClient builds a fresh client.
 */
using System.ServiceModel;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The management-server client of one request: made on first use from the endpoint
    /// "UniversalConnectorServer" of the host's configuration, signed in with the
    /// request's credential, closed by ReleaseClient.
    /// </summary>
    public class UcClientFactory
    {
        /// <summary>
        /// The endpoint configuration name that the client constructor looks up in the
        /// configuration.
        /// </summary>
        public const string EndpointName = "UniversalConnectorServer";

        private global::UniversalConnectorServerClient client;

        internal ILogger Logger { get; private set; }

        public UcCredential Credential { get; set; }

        public UcClientFactory(ILogger logger)
        {
            Logger = logger;
        }

        public global::UniversalConnectorServerClient GetClient()
        {
            if (client == null)
            {
                client = new global::UniversalConnectorServerClient(EndpointName);
                if (Credential != null)
                {
                    client.ClientCredentials.UserName.UserName = Credential.UserName;
                    client.ClientCredentials.UserName.Password = Credential.Password;
                }
            }
            return client;
        }

        public void ReleaseClient()
        {
            if (client == null)
            {
                return;
            }
            try
            {
                // A faulted channel is aborted instead of closed. If Close fails with a
                // communication error or a timeout, the client is aborted instead.
                if (client.State == CommunicationState.Faulted)
                {
                    client.Abort();
                }
                else
                {
                    client.Close();
                }
            }
            catch (CommunicationException)
            {
                client.Abort();
            }
            catch (System.TimeoutException)
            {
                client.Abort();
            }
            client = null;
        }
    }
}
