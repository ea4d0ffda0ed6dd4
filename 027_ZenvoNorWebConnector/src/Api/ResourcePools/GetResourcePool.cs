/*
 * Returns one resource pool named by path. InvokeImpl rejects a blank path with
 * HttpBadRequestException and then calls the virtual GetResourcePoolCompound. Each later class
 * overrides only that method to pick the logic call for its version range, so the blank check is
 * shared by all four.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.ResourcePools;

namespace ZenvoNor.WebConnector.Api.ResourcePools
{

    /// <summary>
    /// Get information on a ResourcePool
    /// </summary>
    /// <remarks>
    /// OperationGroup: ResourcePool
    /// Verb: GET
    /// </remarks>
    [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20120304)]
    class GetResourcePool : WebOperationBase<ResourcePoolCompound>
    {
        public GetResourcePool(string path)
        {
            Path = path;
        }

        public string Path { get; set; }


        /// <summary>
        /// The check comes before the logic lookup, so no override is ever called with a blank
        /// path.
        /// </summary>
        internal override ResourcePoolCompound InvokeImpl()
        {
            if (Path.IsBlank())
            {
                throw new HttpBadRequestException("Missing resource pool parameter.");
            }

            var logic = LogicFactory.Get<IResourcePoolLogic>();
            return GetResourcePoolCompound(logic);
        }

        /// <summary>
        /// Override point for each version; it receives the logic instance resolved in InvokeImpl.
        /// </summary>
        internal virtual ResourcePoolCompound GetResourcePoolCompound(IResourcePoolLogic resourcePoolLogic)
        {
            return resourcePoolLogic.GetResourcePoolCompound(Path);
        }
    }

    [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20131013)]
    class GetResourcePool2 : GetResourcePool
    {
        public GetResourcePool2(string path) 
            : base(path)
        {
        }
        /// <summary>
        /// Used for v20121020 through v20131013.
        /// </summary>
        internal override ResourcePoolCompound GetResourcePoolCompound(IResourcePoolLogic resourcePoolLogic)
        {
            return resourcePoolLogic.GetResourcePoolCompound2(Path);
        }
    }

    [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20140410)]
    class GetResourcePool3 : GetResourcePool2
    {
        public GetResourcePool3(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Used only for v20140410.
        /// </summary>
        internal override ResourcePoolCompound GetResourcePoolCompound(IResourcePoolLogic resourcePoolLogic)
        {
            return resourcePoolLogic.GetResourcePoolCompound3(Path);
        }
    }

    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    class GetResourcePool4 : GetResourcePool3
    {
        public GetResourcePool4(string path)
            : base(path)
        {
        }

        internal override ResourcePoolCompound GetResourcePoolCompound(IResourcePoolLogic resourcePoolLogic)
        {
            // Used for v20141225 through v20151201; this is the only version that passes a second
            // argument, true.
            return resourcePoolLogic.GetResourcePoolCompound4(Path, true);
        }
    }

}
