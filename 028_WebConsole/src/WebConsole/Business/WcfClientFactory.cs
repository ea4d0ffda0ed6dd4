using System.ServiceModel;
using System.Web;
using System.Web.SessionState;

namespace WebConsole.Business
{
    /// <summary>
    /// Hands the managers the management-server client of the current session, kept under
    /// "WcfClient" (Session_End closes it); a missing, faulted or closed one is replaced. The
    /// endpoint comes from the client section of web.config, under EndpointConfigurationName.
    /// </summary>
    public class WcfClientFactory
    {
        private const string SessionKey = "WcfClient";
        private string endpointConfigurationName = "UniversalConnectorServer";

        public string EndpointConfigurationName
        {
            get { return endpointConfigurationName; }
            set { endpointConfigurationName = value; }
        }

        public UniversalConnectorServerClient CreateWcfClient()
        {
            HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            UniversalConnectorServerClient client = session == null ? null : session[SessionKey] as UniversalConnectorServerClient;
            if (client == null
                || client.State == CommunicationState.Faulted
                || client.State == CommunicationState.Closing
                || client.State == CommunicationState.Closed)
            {
                client = new UniversalConnectorServerClient(endpointConfigurationName);
                if (session != null)
                {
                    session[SessionKey] = client;
                }
            }
            return client;
        }
    }
}
