/*
 * Deletes a logical network named in the route. A blank name gives 400, the deletion goes through
 * INetworkLogic, and success returns 204 with a null body.
 */
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.LogicalNetworks
{
    /// <summary>
    /// DELETE /v20121020/LogicalNetworks/(LogicalNetwork)
    /// </summary>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20151201)]
    internal class DeleteLogicalNetwork
        : WebOperationBase<object> {

        /// <summary>
        /// LogicalNetwork
        /// </summary>
        public string LogicalNetwork { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="logicalNetwork">LogicalNetwork</param>
        public DeleteLogicalNetwork(string logicalNetwork) {
            // Stores the name unchecked; it is validated when InvokeImpl runs.
            LogicalNetwork = logicalNetwork;
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>null</returns>
        internal override object InvokeImpl() {

            // pre check
            if (LogicalNetwork.IsBlank()) {
                // Thrown before the logic is obtained, so blank names never reach
                // DeleteLogicalNetwork.
                throw new HttpBadRequestException("Missing logicalNetwork parameter.");
            }

            // Obtained from the factory for this call only.
            var lnl = LogicFactory.Get<INetworkLogic>();

            // delete
            lnl.DeleteLogicalNetwork(LogicalNetwork);

            // Assigned only after the delete returns, so an exception leaves this status unset.
            HttpStatusCode = HttpStatusCode.NoContent;

            // The null return matches the 204 status, which has no body.
            return null;
        } // DeleteLogicalNetwork.InvokeImpl

    } // class DeleteLogicalNetwork : WebOperationBase<object>

}
