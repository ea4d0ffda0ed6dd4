/*
 * Holds a virtual tenant network's key, name and DestinationManager for data-contract
 * serialization. Only Name records its change through AddDiff, after storing it and when
 * IgnoreDiffFlag is false; Identifier, ElementId and DestinationManager assign without recording.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualTenantNetwork model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class VirtualTenantNetwork : ModelBase
    {
        private Manager m_DestinationManager;
        private Guid m_Identifier;
        private string m_Name;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Manager DestinationManager
        {
            get { return m_DestinationManager; }
            // Replacing the manager never calls AddDiff, so this change is not among the recorded
            // ones.
            set { m_DestinationManager = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }
    }
}
