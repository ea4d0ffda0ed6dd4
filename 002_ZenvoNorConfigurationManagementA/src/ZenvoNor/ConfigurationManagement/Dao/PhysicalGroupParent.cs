using System;
using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    public partial class PhysicalGroup
    {
        /// <summary>The physical groups (a rack, a datacenter, ...) that hold the target (TBL_PhysicalGroupRelation).</summary>
        public IEnumerable<Model.PhysicalGroup> EnumerateParents(Guid targetId)
        {
            return Query("Identifier IN (SELECT PhysicalGroupId FROM TBL_PhysicalGroupRelation WHERE TargetId = @p0)", targetId);
        }
    }
}
