/*
 * Lists the groups of one load balancer named in the route. The name must be non-blank and is
 * logged, and the logic's result is wrapped in LoadBalancerGroupList.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;

namespace ZenvoNor.WebConnector.Api.LoadBalancers
{
    /// <summary>
    /// GET /v20120304/loadbalancers/(Name)/loadbalancergroups
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
    internal class EnumerateLoadBalancerGroup
        : WebOperationBase<LoadBalancerGroupList> {

        /// <summary>
        /// LoadBalancer
        /// </summary>
        public string LoadBalancer { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="loadBalancer">LoadBalancer</param>
        public EnumerateLoadBalancerGroup(string loadBalancer) {
            // The value is stored as given; blank values are rejected in InvokeImpl.
            LoadBalancer = loadBalancer;
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LoadBalancerGroupList</returns>
        internal override LoadBalancerGroupList InvokeImpl() {

            // pre check
            if (LoadBalancer.IsBlank()) {
                // Thrown before any logging or lookup, so blank names never reach the logic.
                throw new HttpBadRequestException("Missing loadbalancer parameter.");
            }

            // Logging
            Logger.Info("LoadBalancer = {0}", LoadBalancer);

            // The same load balancer name is passed on to EnumerateLoadBalancerGroup unchanged.
            var lbl = LogicFactory.Get<ILoadBalancerLogic>();

            // find
            return new LoadBalancerGroupList() {
                LoadBalancerGroups = lbl.EnumerateLoadBalancerGroup(LoadBalancer)
            };
        } // EnumerateLoadBalancerGroup.InvokeImpl

    } // class EnumerateLoadBalancerGroup : WebOperationBase<LoadBalancerGroupList>

}
