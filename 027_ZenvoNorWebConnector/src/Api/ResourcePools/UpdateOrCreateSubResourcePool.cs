/*
 * Creates or updates a sub resource pool under an existing root pool, both named in the route,
 * then answers the stored sub pool. InvokeImpl checks the root name, sub name and body, runs the
 * validator, and logs the request and each resource entry. A missing root pool is reported as not
 * found. EnsureResourcePool then rejects name clashes before the create path (201 Created) or the
 * update path (200 OK) writes anything. The result is read back through the combined root/sub
 * path.
 */
using System;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using UpdateOrCreateSubResourcePoolReq = ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225.UpdateOrCreateSubResourcePool;
using UpdateOrCreateSubResourcePoolResp = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail;
using ZenvoNor.WebConnector.Models.Validator;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class UpdateOrCreateSubResourcePool : WebOperationBase<UpdateOrCreateSubResourcePoolResp>
    {
        public string RootPool { get; set; }
        public string SubPool { get; set; }

        /// <summary>
        /// Joins the two route names with a slash. For example, RootPool "gold" and SubPool "web"
        /// give "gold/web", the key used for the final read.
        /// </summary>
        public string PoolFullPath
        {
            get { return string.Format("{0}/{1}", RootPool, SubPool); }
        }

        public UpdateOrCreateSubResourcePoolReq Request { get; set; }

        public UpdateOrCreateSubResourcePool(string rootPool, string subPool, UpdateOrCreateSubResourcePoolReq req)
        {
            RootPool = rootPool;
            SubPool = subPool;
            Request = req;
        }

        internal override UpdateOrCreateSubResourcePoolResp InvokeImpl()
        {

            if (RootPool.IsBlank())
            {
                throw new HttpBadRequestException("Missing rootPool parameter.");
            }

            if (SubPool.IsBlank())
            {
                throw new HttpBadRequestException("Missing subPool parameter.");
            }

            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            SubResourcePoolValidator.Validate(Request);

            Logger.Info("PoolName: {0}/{1}", RootPool, SubPool);
            Logger.Info("new Name: {0}/{1}", RootPool, Request.Name);
            Logger.Info("Type: {0}", Request.Type);
            Logger.Info("Group: {0}", Request.Group);
            Logger.Info("OverCommit: {0}", Request.OverCommit);

            if (Request.Resources.IsNotEmpty())
            {
                foreach (var r in Request.Resources.AsSafeEnumerable())
                {
                    Logger.Info("Resource: Name={0}, Capacity={1}, Unit={2}", r.Name, r.Capacity, r.Unit);
                }
            }

            var POOL_LOGIC = LogicFactory.Get<IResourcePoolLogic>();

            // The root must already exist: this operation never creates a root pool, and a missing
            // root throws before any conflict check.
            var rootPool = POOL_LOGIC.FindRootResourcePoolCompound(RootPool);
            if (rootPool == null)
            {
                throw new HttpResourcePoolNotFoundException(RootPool, true);
            }
            var subPool = POOL_LOGIC.FindSubResourcePoolCompound(RootPool, SubPool);
            // Runs after both lookups so the conflict check can compare a same-named sub pool's
            // parent against this root.
            EnsureResourcePool(rootPool, subPool);

            if (subPool == null)
            {
                Logger.Info("Create sub resource pool: {0}", PoolFullPath);
                POOL_LOGIC.CreateSubResourcePool(rootPool, SubPool, Request);
                HttpStatusCode = System.Net.HttpStatusCode.Created;
            }
            else
            {
                Logger.Info("Update sub resource pool: {0}", PoolFullPath);
                POOL_LOGIC.UpdateSubResourcePool(rootPool, subPool, Request);
                // After an update, SubPool takes the found pool's Name, so PoolFullPath at the
                // final read is built from that name.
                SubPool = subPool.Name;
                HttpStatusCode = System.Net.HttpStatusCode.OK;
            }
            return POOL_LOGIC.GetResourcePoolCompound4(PoolFullPath, false);
        }

        /// <summary>
        /// Blocks two clashes. First, the sub name is already a root pool name. Second, a sub pool
        /// with that name exists under a different root. A same-named sub pool whose ParentId is
        /// this root passes, because it is the one being updated. For example, "web" under root
        /// "silver" blocks creating "gold/web".
        /// </summary>
        private void EnsureResourcePool(ResourcePoolCompound rootPool, ResourcePoolCompound subPool)
        {
            var POOL_LOGIC = LogicFactory.Get<IResourcePoolLogic>();
            var GROUP_LOGIC = LogicFactory.Get<IGroupLogic>();
            
            var targetRootCompound = POOL_LOGIC.FindRootResourcePoolCompound(SubPool);
            var targetSubCompound = POOL_LOGIC.FindSubResourcePoolCompound(null, SubPool);

            if (targetRootCompound != null)
            {
                var targetRootGroup = GROUP_LOGIC.GetGroup(targetRootCompound.OwnerId);
                Logger.Error("Root resource pool already exists: {0} ({1}), Parent={2} ({3})", targetRootCompound.Name, targetRootCompound.Identifier, targetRootGroup.Name, targetRootGroup.Identifier);
                throw new HttpResourcePoolConflictException(targetRootCompound.Name, targetRootGroup);
            }

            // The conflict exception names the other root pool, which is fetched by the clashing
            // sub pool's ParentId.
            if (targetSubCompound != null && targetSubCompound.ParentId != rootPool.Identifier)
            {
                var targetSubPool = POOL_LOGIC.GetResourcePool(targetSubCompound.ParentId);
                Logger.Error("Sub resource pool already exists in other pool: {0} ({1}), Parent={2} ({3})", targetSubCompound.Name, targetSubCompound.Identifier, targetSubPool.Name, targetSubPool.Identifier);
                throw new HttpResourcePoolConflictException(targetSubCompound.Name, targetSubPool);
            }
        }
    }
}
