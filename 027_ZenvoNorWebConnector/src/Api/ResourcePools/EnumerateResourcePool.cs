/*
 * Lists every resource pool as a ResourcePoolList. The second class covers later API versions and
 * swaps in the v20141225 list type and its own enumeration call.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{
    /// <summary>
    /// Enumerate all ResourcePools.
    /// </summary>
    /// <remarks>
    /// TypeName: EnumerateResourcePool
    /// OperationGroup: ResourcePool
    /// Verb: GET
    /// </remarks>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20140410)]
    class EnumerateResourcePool : WebOperationBase<object>
    {
        /// <summary>
        /// Declared as returning object so the derived version can return a different list type.
        /// </summary>
        internal override object InvokeImpl()
        {
            var service = LogicFactory.Get<IResourcePoolLogic>();
            var value = new ResourcePoolList { ResourcePools = service.EnumerateResourcePoolCompound() };
            return value;
        }

    }

    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class EnumerateResourcePool2 : EnumerateResourcePool
    {
        /// <summary>
        /// Replaces the whole method rather than calling base, so no v20110902-style list is built
        /// for these versions.
        /// </summary>
        internal override object InvokeImpl()
        {
            var service = LogicFactory.Get<IResourcePoolLogic>();
            var value = new Models.Responses.ResourcePools.v20141225.ResourcePoolList { ResourcePools = service.EnumerateResourcePoolCompound2() };
            return value;
        }
    }

}
