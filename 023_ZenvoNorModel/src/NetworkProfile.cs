/*
 * Holds one network profile: identity, name, index, network type, attached-device text, address
 * data, an active flag, request and resource kinds, source, and a collection of traffic-shaping
 * policies. Scalar setters assign the field and then record the new value with AddDiff unless
 * IgnoreDiffFlag is true. Identifier, ElementId and the policy collection record nothing. Readers
 * never see a null policy collection, because its getter creates an empty one on demand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NetworkProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NetworkProfile : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private int m_IndexId;
        private NetworkType m_Type;
        private string m_ConnectedDevice;
        private string m_Address;
        private System.Net.IPAddress m_IpAddress;
        private System.Net.IPAddress m_Netmask;
        private bool m_ActiveState;
        private ProfileRequest m_Request;
        private ResourceType m_ResourceType;
        private ProfileSource m_Source;
        /// <summary>
        /// This initializer covers objects built with new. DataContractSerializer skips field
        /// initializers, so the getter's null check handles deserialized objects.
        /// </summary>
        private TrafficShapingPolicyCollection m_TrafficShapingPolicies = new TrafficShapingPolicyCollection();

        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, so both serialized ids match and neither setter records a
            // diff.
            get { return Identifier; }
            set { Identifier = value; }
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

        [DataMember]
        public int IndexId
        {
            get { return m_IndexId; }
            set
            {
                m_IndexId = value;
                // IndexId is an int recorded with the type text "System.Int32". Nothing here keeps
                // it unique among profiles.
                if (this.IgnoreDiffFlag == false) AddDiff("IndexId", this.m_IndexId.GetType().FullName, this.m_IndexId);
            }
        }

        [DataMember]
        public NetworkType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "NetworkType", this.m_Type);
            }
        }

        [DataMember]
        public string ConnectedDevice
        {
            get { return m_ConnectedDevice; }
            set
            {
                m_ConnectedDevice = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ConnectedDevice", "System.String", this.m_ConnectedDevice);
            }
        }

        [DataMember]
        public string Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                // Address is free text, separate from IpAddress. Setting one leaves the other
                // unchanged, and each records its own diff.
                if (this.IgnoreDiffFlag == false) AddDiff("Address", "System.String", this.m_Address);
            }
        }

        [DataMember]
        public System.Net.IPAddress IpAddress
        {
            get { return m_IpAddress; }
            set
            {
                m_IpAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("IpAddress", "System.Net.IPAddress", this.m_IpAddress);
            }
        }

        [DataMember]
        public System.Net.IPAddress Netmask
        {
            get { return m_Netmask; }
            set
            {
                m_Netmask = value;
                // Netmask is stored as an IPAddress, just like IpAddress. Nothing here checks that
                // it forms a valid mask or matches the address family.
                if (this.IgnoreDiffFlag == false) AddDiff("Netmask", "System.Net.IPAddress", this.m_Netmask);
            }
        }

        [DataMember]
        public bool ActiveState
        {
            get { return m_ActiveState; }
            set
            {
                m_ActiveState = value;
                // The bool's runtime type name, "System.Boolean", becomes the diff type text.
                if (this.IgnoreDiffFlag == false) AddDiff("ActiveState", this.m_ActiveState.GetType().FullName, this.m_ActiveState);
            }
        }

        [DataMember]
        public ProfileRequest Request
        {
            get { return m_Request; }
            set
            {
                m_Request = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Request", "ProfileRequest", this.m_Request);
            }
        }

        [DataMember]
        public ResourceType ResourceType
        {
            get { return m_ResourceType; }
            set
            {
                m_ResourceType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ResourceType", "ResourceType", this.m_ResourceType);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
            }
        }

        [DataMember]
        public TrafficShapingPolicyCollection TrafficShapingPolicies
        {
            // Assigning null is allowed, but a read right afterwards returns a new empty
            // collection rather than null. Changes inside the collection record no diff on the
            // profile.
            get { if (m_TrafficShapingPolicies == null) m_TrafficShapingPolicies = new TrafficShapingPolicyCollection(); return m_TrafficShapingPolicies; }
            set { m_TrafficShapingPolicies = value; }
        }
    }
}
