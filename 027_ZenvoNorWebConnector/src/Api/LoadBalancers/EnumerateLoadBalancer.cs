/*
 * Lists every load balancer by wrapping ILoadBalancerLogic.EnumerateLoadBalancer in a
 * LoadBalancerList. It takes no parameters and does no checks or logging.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;

namespace ZenvoNor.WebConnector.Api.LoadBalancers
{
    /// <summary>
    /// GET /v20120304/loadbalancers
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
    internal class EnumerateLoadBalancer
        : WebOperationBase<LoadBalancerList> {

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LoadBalancerList</returns>
        internal override LoadBalancerList InvokeImpl() {

            // Operation
            var logic = LogicFactory.Get<ILoadBalancerLogic>();

            // The list is returned exactly as the logic produced it, with no filtering or sorting
            // here.
            return new LoadBalancerList() {
                LoadBalancers = logic.EnumerateLoadBalancer()
            };
        } // EnumerateLoadBalancer.InvokeImpl
        
    } // class EnumerateLoadBalancer : WebOperationBase<LoadBalancerList>

}
