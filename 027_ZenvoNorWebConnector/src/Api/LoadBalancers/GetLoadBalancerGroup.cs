/*
 * Returns one load balancer group identified by load balancer name and group name. Both must be
 * non-blank and are logged as "lb/group". The model returned is the logic's GetLoadBalancerGroup
 * result unchanged. The using alias makes LoadBalancerGroup refer to the v20120304 response model.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using LoadBalancerGroup = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;

namespace ZenvoNor.WebConnector.Api.LoadBalancers
{
    /// <summary>
    /// GET /v20120304/loadbalancers/(Name)/(LoadBalancerGroup)
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
    internal class GetLoadBalancerGroup
        : WebOperationBase<LoadBalancerGroup> {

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
        public GetLoadBalancerGroup(string loadBalancer, string loadBalancerGroup) {
            // Stores the load balancer name without checking it.
            LoadBalancer = loadBalancer;
            // Stores the group name without checking it; both checks happen in InvokeImpl.
            LoadBalancerGroup = loadBalancerGroup;
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LoadBalancerGroup</returns>
        internal override LoadBalancerGroup InvokeImpl() {

            // pre check
            if (LoadBalancer.IsBlank()) {
                // Checked first, so when both values are blank this message is the one returned.
                throw new HttpBadRequestException("Missing loadBalancer parameter.");
            }
            if (LoadBalancerGroup.IsBlank()) {
                // Thrown before the logic is called, so blank names never reach
                // GetLoadBalancerGroup.
                throw new HttpBadRequestException("Missing loadBalancerGroup parameter.");
            }

            // Logging
            Logger.Info("LoadBalancerGroup = {0}/{1}", LoadBalancer, LoadBalancerGroup);

            // Operation Logic
            var lblLogic = LogicFactory.Get<ILoadBalancerLogic>();

            // find
            return lblLogic.GetLoadBalancerGroup(LoadBalancer, LoadBalancerGroup);
        } // GetLoadBalancerGroup.InvokeImpl

    } // class GetLoadBalancerGroup : WebOperationBase<LoadBalancerGroup>

}
