/*
 * Creates or updates a root resource pool, named in the route, under a server group given in the
 * request body, then answers the stored pool. InvokeImpl checks the name and body, runs the
 * validator, resolves and checks the parent group, and looks up any existing root pool.
 * EnsureResourcePool then rejects name or ownership conflicts before anything is written. A new
 * pool is answered with 201 Created and an updated one with 200 OK, and both paths end by reading
 * the pool back by name.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using UpdateOrCreateResourcePoolReq = ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225.UpdateOrCreateResourcePool;
using UpdateOrCreateResourcePoolResp = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class UpdateOrCreateResourcePool : WebOperationBase<UpdateOrCreateResourcePoolResp>
    {
        /// <summary>
        /// Root pool name from the route. On update it is replaced by the found pool's Name, and
        /// the final read uses that value.
        /// </summary>
        public string RootPool { get; set; }

        public UpdateOrCreateResourcePoolReq Request { get; set; }

        public UpdateOrCreateResourcePool(string rootPool, UpdateOrCreateResourcePoolReq req)
        {
            RootPool = rootPool;
            Request = req;
        }

        internal override UpdateOrCreateResourcePoolResp InvokeImpl()
        {

            // The checks run in this order: route name, then body, then validator. A request
            // missing both the name and the body reports only the missing rootPool.
            if (RootPool.IsBlank())
            {
                throw new HttpBadRequestException("Missing rootPool parameter.");
            }

            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            ResourcePoolValidator.Validate(Request);

            Logger.Info("PoolName: {0}", RootPool);
            Logger.Info("new Name: {0}", Request.Name);
            Logger.Info("ParentGroup: {0}", Request.ParentGroup);
            Logger.Info("Type: {0}", Request.Type);
            Logger.Info("vCPU: {0} {1}", Request.vCPU.Value, Request.vCPU.Type);
            Logger.Info("Group: {0}", Request.Group);

            var POOL_LOGIC = LogicFactory.Get<IResourcePoolLogic>();
            // The parent group is resolved before the pool lookup. Its Name and Identifier feed
            // the trace below and every conflict check in EnsureResourcePool.
            var PARENT_GROUP = GetParentGroup(Request.ParentGroup);
            var POOL = POOL_LOGIC.FindRootResourcePoolCompound(RootPool);

            Logger.Trace("Parent group: {0} ({1})", PARENT_GROUP.Name, PARENT_GROUP.Identifier);
            if (POOL != null)
            {
                Logger.Trace("Target pool: {0} ({1}), Owner={2}", POOL.Name, POOL.Identifier, POOL.OwnerId);
            }

            // The conflict checks run first, so a conflict exception is thrown before
            // CreateResourcePool or UpdateResourcePool is ever called.
            EnsureResourcePool(PARENT_GROUP, POOL);

            if (POOL == null)
            {
                Logger.Info("Create resource pool: {0}", RootPool);
                POOL_LOGIC.CreateResourcePool(PARENT_GROUP, RootPool, Request);
                HttpStatusCode = System.Net.HttpStatusCode.Created;
            }
            else
            {
                Logger.Info("Update resource pool: {0}", RootPool);
                POOL_LOGIC.UpdateResourcePool(POOL, Request);
                RootPool = POOL.Name;
                HttpStatusCode = System.Net.HttpStatusCode.OK;
            }
            // The response is read back from the logic layer after the write rather than built
            // from the request body.
            return POOL_LOGIC.GetResourcePoolCompound4(RootPool, false);
        }

        private ServerGroup GetParentGroup(string parentGroupPath)
        {
            var GROUP_LOGIC = LogicFactory.Get<IGroupLogic>();
            var parentGroup = GROUP_LOGIC.GetGroup(parentGroupPath);
            EnsureParentGroup(parentGroupPath, parentGroup);
            return parentGroup;
        }

        private void EnsureParentGroup(string groupPath, ServerGroup parentGroup)
        {
            var GROUP_LOGIC = LogicFactory.Get<IGroupLogic>();
            GROUP_LOGIC.ValidateVMServerModelGroup(groupPath, parentGroup);
        }

        /// <summary>
        /// Rejects three conflicts. First, the root name is already used by a sub pool that the
        /// lookup finds by name alone. Second, a new pool is requested for a group that already has
        /// a root pool. Third, an existing pool's owner is not the parent group, or that group
        /// already holds a different pool. For example, updating pool A, owned by group G1, with
        /// ParentGroup G2 fails and names G1 as the owner.
        /// </summary>
        private void EnsureResourcePool(ServerGroup parentGroup, ResourcePoolCompound pool)
        {
            var POOL_LOGIC = LogicFactory.Get<IResourcePoolLogic>();
            var GROUP_LOGIC = LogicFactory.Get<IGroupLogic>();

            var targetSub = POOL_LOGIC.FindSubResourcePoolCompound(null, RootPool);
            var parentGroupPool = POOL_LOGIC.FindResourcePoolCompound(parentGroup);

            if (targetSub != null)
            {
                var targetSubOwner = POOL_LOGIC.GetResourcePool(targetSub.ParentId);
                Logger.Error("Sub resource pool already exists: {0} ({1}), Parent={2} ({3})", targetSub.Name, targetSub.Identifier, targetSubOwner.Name, targetSubOwner.Identifier);
                throw new HttpResourcePoolConflictException(targetSub.Name, targetSubOwner);
            }

            if (pool == null)
            {
                if (parentGroupPool != null)
                {
                    Logger.Error("Root resource pool already assigned: {0} ({1}), Group={2} ({3})", parentGroupPool.Name, parentGroupPool.Identifier, parentGroup.Name, parentGroup.Identifier);
                    throw new HttpResourcePoolConflictException(parentGroupPool.Name, parentGroup);
                }
            }
            else
            {
                if (pool.OwnerId != parentGroup.Identifier || (parentGroupPool != null && parentGroupPool.Identifier != pool.Identifier))
                {
                    var targetOwner = GROUP_LOGIC.GetGroup(pool.OwnerId);
                    Logger.Error("Root resource pool already exists in other group: {0} ({1}), Group={2} ({3})", pool.Name, pool.Identifier, targetOwner.Name, targetOwner.Identifier);
                    throw new HttpResourcePoolConflictException(pool.Name, targetOwner);
                }
            }
        }
    }
}
