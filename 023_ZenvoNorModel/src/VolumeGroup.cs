using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A group of disk volumes (TBL_VolumeGroupRelation.VolumeGroupId relates its volumes).
    /// </summary>
    [DataContract]
    public class VolumeGroup : ModelBase
    {
        [DataMember]
        public override Guid ElementId
        {
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }

        [DataMember]
        public Guid Identifier { get; set; }
    }
}
