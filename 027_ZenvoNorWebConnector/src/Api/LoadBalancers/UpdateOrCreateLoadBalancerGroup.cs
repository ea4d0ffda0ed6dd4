/*
 * Creates or updates a load balancer group with PUT semantics. After checking the route values and
 * the body, FindLoadBalancerGroup tells the two cases apart: a non-null LoadBalancerGroup means
 * update and 200, otherwise create and 201. Each branch runs the validator with a flag that says
 * which case applies. Each branch then re-reads the group through GetLoadBalancerGroup so the
 * response shows the stored state.
 */
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZenvoNor.Model;
using LoadBalancerGroup = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Validator;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;

namespace ZenvoNor.WebConnector.Api.LoadBalancers
{
    /// <summary>
    /// PUT /v20120304/loadbalancers/(LoadBalancer)/(LoadBalancerGroup)
    /// </summary>
    [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20151201)]
    internal class UpdateOrCreateLoadBalancerGroup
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
        /// Request model.
        /// </summary>
        public Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup Request { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="loadBalancer">LoadBalancer</param>
        /// <param name="loadBalancerGroup">LoadBalancerGroup</param>
        /// <param name="req">Request model</param>
        public UpdateOrCreateLoadBalancerGroup(string loadBalancer, string loadBalancerGroup, Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup req) {
            // Stores the route values and the body unchecked.
            LoadBalancer = loadBalancer;
            LoadBalancerGroup = loadBalancerGroup;
            // The body may be null at this point; InvokeImpl rejects it after the route checks.
            Request = req;
        }

        /// <summary>
        /// Invokes the operation
        /// </summary>
        /// <returns>LoadBalancerGroup</returns>
        internal override LoadBalancerGroup InvokeImpl() {

            // pre check
            if (LoadBalancer.IsBlank()) {
                // The route values are checked before the body, so a blank name takes precedence
                // over a missing body.
                throw new HttpBadRequestException("Missing loadBalancer parameter.");
            }
            if (LoadBalancerGroup.IsBlank()) {
                throw new HttpBadRequestException("Missing loadBalancerGroup parameter.");
            }
            if (Request == null) {
                // Checked before any lookup or validation, since both branches pass Request on.
                throw new HttpBadRequestException("Missing request body.");
            }

            // One logic instance serves the find, the write and the re-read.
            var logic = LogicFactory.Get<ILoadBalancerLogic>();

            // find LoadBalancerGroup
            var current = logic.FindLoadBalancerGroup(LoadBalancer, LoadBalancerGroup);
            // For load balancer lb1 and group g1 this is "lb1/g1", and it is used only in the log
            // lines.
            string logicalValue = string.Format("{0}/{1}", LoadBalancer, LoadBalancerGroup);

            // create or update LoadBalancerGroup
            if (current.LoadBalancerGroup != null) {

                // The update branch is chosen when the lookup returned an existing group.
                this.Logger.Info("Update LoadBalancerGroup = {0}", logicalValue);

                // validate
                LoadBalancerGroupValidator.Validate(Request, true);

                // update
                logic.UpdateLoadBalancerGroup(current, Request);

                // Set after UpdateLoadBalancerGroup returns, so an exception there skips it.
                this.HttpStatusCode = HttpStatusCode.OK; // 200

                // refind
                return logic.GetLoadBalancerGroup(LoadBalancer, current.LoadBalancerGroup.Name);
            }
            else {

                // In the create branch the lookup result is still passed to
                // CreateLoadBalancerGroup even though its group is null.
                this.Logger.Info("Create LoadBalancerGroup = {0}", logicalValue);

                // validate
                LoadBalancerGroupValidator.Validate(Request, false);
                
                // create
                logic.CreateLoadBalancerGroup(
                    current, 
                    LoadBalancerGroup, 
                    Request);

                // The status is set before the re-read, so the re-read runs with 201 already set.
                this.HttpStatusCode = HttpStatusCode.Created; // 201

                // refind
                return logic.GetLoadBalancerGroup(LoadBalancer, LoadBalancerGroup);
            }
        } // UpdateOrCreateLoadBalancerGroup.InvokeImpl

    } // class UpdateOrCreateLoadBalancerGroup : WebOperationBase<LoadBalancerGroup>

}
