using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    public partial class DevicePort
    {
        /// <summary>The ports of a disk array are those whose ParentId is the array (TBL_DevicePort has no DiskArrayId).</summary>
        public override IEnumerable<Model.DevicePort> Enumerate(Model.ModelBase owner)
        {
            if (owner is Model.DiskArray)
            {
                return Query("ParentId = @p0", owner.ElementId);
            }
            return base.Enumerate(owner);
        }
    }
}
