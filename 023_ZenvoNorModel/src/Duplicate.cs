using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// A duplicate (copy) definition of a scenario (TBL_Scenario.DuplicateId refers to it).
    /// </summary>
    [DataContract]
    public class Duplicate : ModelBase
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
