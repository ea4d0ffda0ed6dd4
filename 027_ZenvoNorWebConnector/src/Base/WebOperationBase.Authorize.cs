using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Base
{
    abstract partial class WebOperationBase<T>
    {
        /// <summary>
        /// Checks the request's signature; the credential it gives is the one the management-server
        /// client of this request signs in with.
        /// </summary>
        /// <exception cref="HttpAccessDeniedException">no or a wrong signature</exception>
        private void Authorize()
        {
            var logic = LogicFactory.Get<IAuthorizeLogic>();
            ClientFactory.Credential = logic.Authorize(WcfUtils.GetHttpMethod(), WcfUtils.GetRequestPath(),
                WcfUtils.GetHttpHeader("Date"), WcfUtils.GetHttpHeader("Authorization"), WcfUtils.GetClientEndPoint());
        }
    }
}
