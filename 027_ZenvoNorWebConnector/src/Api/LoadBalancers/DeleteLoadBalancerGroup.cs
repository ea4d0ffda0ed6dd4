/*
 * Deletes one group of a named load balancer. Both route values must be non-blank. The deletion
 * goes through ILoadBalancerLogic, and on success the response is 204 with a null body.
 */
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.LoadBalancers
{
    /// <summary>
    /// DELETE /v20120304/loadbalancers/(Name)
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
    internal class DeleteLoadBalancerGroup
        : WebOperationBase<object> {

        /// <summary>
        /// LoadBalancer
        /// </summary>
        public string LoadBalancer { get; set; }

        /// <summary>
        /// LoadBalancerGroup
        /// </summary>
        public string LoadBalancerGroup { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="loadBalancer">LoadBalancer</param>
        /// <param name="loadBalancerGroup">LoadBalancerGroup</param>
        public DeleteLoadBalancerGroup(string loadBalancer, string loadBalancerGroup) {
            // Both route values are stored unchecked and validated in InvokeImpl.
            LoadBalancer = loadBalancer;
            LoadBalancerGroup = loadBalancerGroup;
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>null</returns>
        internal override object InvokeImpl() {

            // pre check
            if (LoadBalancer.IsBlank()) {
                // The load balancer is checked before the group, so the first blank value decides
                // the error message.
                throw new HttpBadRequestException("Missing loadBalancer parameter.");
            }
            if (LoadBalancerGroup.IsBlank()) {
                // The group name is checked only once the load balancer value is known to be
                // non-blank.
                throw new HttpBadRequestException("Missing loadBalancerGroup parameter.");
            }

            // Logging
            Logger.Info("LoadBalancerGroup = {0}/{1}", LoadBalancer, LoadBalancerGroup);

            // Operation Logic
            var lbl = LogicFactory.Get<ILoadBalancerLogic>();
            // Any exception thrown here propagates before the status is set to 204.
            lbl.DeleteLoadBalancerGroup(LoadBalancer, LoadBalancerGroup);

            // Set only after the delete returns, so 204 means the logic call completed.
            HttpStatusCode = HttpStatusCode.NoContent;

            // The null return is the empty body that goes with 204.
            return null;
        } // DeleteLoadBalancerGroup.InvokeImpl

    } // class DeleteLoadBalancerGroup : WebOperationBase<object>

}
