using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Virtual Network Scope
    /// </summary>
    [DataContract]
    public class VirtualNetworkScope : ModelBase
    {
        /// <summary>
        /// ElementId of Data Contract
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // This shares its value with Identifier, so the serialized ElementId and Identifier
            // never differ.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember()]
        public Guid Identifier
        {
            get { return this.m_Identifier; }
            set { this.m_Identifier = value; }
        }
        private Guid m_Identifier;

        /// <summary>
        /// Virtual Network Scope Name
        /// </summary>
        [DataMember()]
        public string Name
        {
            get { return this.m_Name; }
            set
            {
                this.m_Name = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("Name", "System.String", this.m_Name);
                }
            }
        }
        private string m_Name;

        /// <summary>
        /// Description
        /// </summary>
        [DataMember()]
        public string Description
        {
            get { return this.m_Description; }
            set
            {
                this.m_Description = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("Description", "System.String", this.m_Description);
                }
            }
        }
        private string m_Description;

        /// <summary>
        /// ExternalId
        /// </summary>
        public string ExternalId
        {
            get { return this.m_ExternalId; }
            set { this.m_ExternalId = value; }
        }
        private string m_ExternalId;

        /// <summary>
        /// Datacenter List
        /// </summary>
        [DataMember()]
        public IList<PhysicalGroup> DatacenterList
        {
            // Adding to or removing from these lists records no diff. Only scalar setters are
            // tracked.
            set { this.m_DatacenterList = value; }
            get
            {
                // The serializer does not run field initializers, so a deserialized object can
                // hold null here. Getters therefore never return null.
                if (this.m_DatacenterList == null)
                {
                    this.m_DatacenterList = new List<PhysicalGroup>();
                }
                return this.m_DatacenterList;
            }
        }
        private IList<PhysicalGroup> m_DatacenterList = new List<PhysicalGroup>();

        /// <summary>
        /// Overlay VLAN Setting List
        /// </summary>
        [DataMember()]
        public OverlayVlanSetting[] VxlanList
        {
            get
            {
                if (this.m_VxlanList == null)
                {
                    this.m_VxlanList = new OverlayVlanSetting[0];
                }
                return this.m_VxlanList;
            }
            // The setter is private, but the serializer can still use it to fill the array; its
            // readers (ssc's portgroup show, the web console) take it as an array.
            private set { this.m_VxlanList = value; }
        }
        private OverlayVlanSetting[] m_VxlanList = new OverlayVlanSetting[0];
    }
}
