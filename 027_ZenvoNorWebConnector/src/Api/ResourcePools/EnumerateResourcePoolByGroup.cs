/*
 * Lists the resource pools of one group. The first class fills the older ResourcePoolList. The
 * second class, for later versions, keeps the same group parameter and fills the v20141225 list
 * type through its own logic call.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{
    /// <summary>
    /// Get list of ResourcePools belonging to the specified group.
    /// </summary>
    /// <remarks>
    /// OperationGroup: ResourcePool
    /// Verb: GET
    /// </remarks>
    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20140410)]
    class EnumerateResourcePoolByGroup : WebOperationBase<object>
    {
        public EnumerateResourcePoolByGroup(string group)
        {
            Group = group;
        }

        public string Group { get; set; }

        /// <summary>
        /// Group is passed through without a blank check; how an empty or unknown group is handled
        /// is left to the logic layer.
        /// </summary>
        internal override object InvokeImpl()
        {
            var service = LogicFactory.Get<IResourcePoolLogic>();
            var value = new ResourcePoolList { ResourcePools = service.EnumerateResourcePoolCompoundByGroup(Group) };
            return value;
        }
    }

    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class EnumerateResourcePoolByGroup2 : EnumerateResourcePoolByGroup
    {
        public EnumerateResourcePoolByGroup2(string group) 
            : base(group)
        {
        }
        /// <summary>
        /// Overrides the whole method, reading the Group set by the base constructor.
        /// </summary>
        internal override object InvokeImpl()
        {
            var service = LogicFactory.Get<IResourcePoolLogic>();
            var value = new Models.Responses.ResourcePools.v20141225.ResourcePoolList { ResourcePools = service.EnumerateResourcePoolCompoundByGroup2(Group) };
            return value;
        }
    }
}
