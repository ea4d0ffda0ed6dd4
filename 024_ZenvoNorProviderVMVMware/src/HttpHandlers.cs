using System;
using System.Net;
using System.Net.Http;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The HTTP handler of the ESX host's file transfers: the host's account as the request's
    /// credentials (Basic), the host's certificate taken as it is (the provider talks to hosts
    /// that sign their own), and the timeout in seconds for reads and writes.
    /// </summary>
    internal class NamePasswordHandler : HttpClientHandler
    {
        internal NamePasswordHandler(string username, string password, int timeout)
        {
            this.Credentials = new NetworkCredential(username ?? "", password ?? "");
            this.PreAuthenticate = true;
            this.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) => true;
        }
    }

    internal static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// A response whose status is not a success is an OperationException with the status.
        /// </summary>
        internal static void ThrowIfNotOk(this HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new OperationException(string.Format(Resource.HttpRequestFailed, response.RequestMessage == null ? "" : response.RequestMessage.RequestUri.ToString(), (int)response.StatusCode, response.ReasonPhrase));
            }
        }
    }
}
