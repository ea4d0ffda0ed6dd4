/*
 * Extends the earlier resource pool response building so that a root resource pool with a pool
 * setting also reports its vCPU allocation. The base implementation fills the common properties
 * first. This override then attaches one vCPU object to whichever of the two v20141225 response
 * shapes it was given.
 */
using System;
using System.Collections.Generic;

using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Base.v20141225;
using ResourcePoolCompound = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompound;
using ResourcePoolCompoundDetail = ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail;


namespace ZenvoNor.WebConnector.Logics.Impl.v20141225
{
    /// <summary>
    /// Web API のリソースプールに関するロジックとの i/f を定義します。
    /// </summary>
    internal class ResourcePoolLogic
        : ZenvoNor.WebConnector.Logics.Impl.v20140410.ResourcePoolLogic
    {
        internal override void SetProperties(ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolCompound r, ZenvoNor.Model.ResourcePoolCompound pool, IEnumerable<ZenvoNor.Model.ResourcePoolCompound> subs, bool includeResourcePool)
        {
            // The base properties are set before the vCPU step, which only adds to that result.
            base.SetProperties(r, pool, subs, includeResourcePool);
            // Non-root pools, and root pools with no setting, get no vCPU entry.
            if (pool.IsRootResourcePool() && pool.ResourcePoolSetting != null)
            {
                // The numeric setting type is cast to WebVcpuAllocationType, and that enum name
                // becomes the Type text.
                var vCPU = new vCPU { Type = ((WebVcpuAllocationType)pool.ResourcePoolSetting.Type).ToString(), Value = pool.ResourcePoolSetting.VcpuAllocationValue };
                // A response that matches neither type check is returned without a vCPU, even
                // though the object was built.
                if (r is ResourcePoolCompound) { (r as ResourcePoolCompound).vCPU = vCPU; }
                if (r is ResourcePoolCompoundDetail) { (r as ResourcePoolCompoundDetail).vCPU = vCPU; }
            }
        }
    }
}
