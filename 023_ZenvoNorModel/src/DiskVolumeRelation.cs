using System;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A disk volume's binding to a disk controller (TBL_DiskVolumeRelation): the LUN it has there.
    /// </summary>
    public class DiskVolumeRelation
    {
        public Guid DiskVolumeId { get; set; }

        public Guid TargetId { get; set; }

        public int? Lun { get; set; }
    }
}
