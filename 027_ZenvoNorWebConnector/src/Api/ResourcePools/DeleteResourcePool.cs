/*
 * Deletes one resource pool by name. A blank name is rejected with HttpBadRequestException, and
 * the deletion is left to the resource pool logic. The reply is 204 with no body.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{

    /// <summary>
    /// Delete a ResourcePool
    /// </summary>
    /// <remarks>
    /// OperationGroup: ResourcePool
    /// Verb: DELETE
    /// </remarks>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class DeleteResourcePool : WebOperationBase<object>
    {
        public DeleteResourcePool(string resourcePool)
        {
            ResourcePool = resourcePool;
        }

        public string ResourcePool { get; set; }


        internal override object InvokeImpl()
        {
            if (ResourcePool.IsBlank())
            {
                throw new HttpBadRequestException("Missing resourcePool parameter.");
            }

            Logger.Info("ResourcePool = {0}", ResourcePool);

            var logic = LogicFactory.Get<IResourcePoolLogic>();
            // Runs only after the blank check above has passed.
            logic.DeleteResourcePool(ResourcePool);

            HttpStatusCode = System.Net.HttpStatusCode.NoContent;
            // Null is the empty body that goes with 204.
            return null;
        }

    }

}
