using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    public partial class DiskController
    {
        /// <summary>
        /// The controllers an HBA is connected to are those that Parts.Connect(controller, ...) relates
        /// it to in TBL_DiskControllerRelation; those a volume is bound to, those DiskVolume.Connect relates
        /// it to in TBL_DiskVolumeRelation; other owners go by the schema's naming.
        /// </summary>
        public override IEnumerable<Model.DiskController> Enumerate(Model.ModelBase owner)
        {
            if (owner is Model.Parts)
            {
                return Query("Identifier IN (SELECT DiskControllerId FROM TBL_DiskControllerRelation WHERE TargetId = @p0)", owner.ElementId);
            }
            if (owner is Model.DiskVolume)
            {
                return Query("Identifier IN (SELECT TargetId FROM TBL_DiskVolumeRelation WHERE DiskVolumeId = @p0)", owner.ElementId);
            }
            return base.Enumerate(owner);
        }
    }
}
