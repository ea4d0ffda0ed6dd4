/*
 * Holds one routing entry under a parent: source and destination addresses, a netmask, a next-hop
 * address and a metric, each as a serializable member. ElementId is an alias for Identifier. Every
 * other setter stores its value and, while IgnoreDiffFlag is false, hands AddDiff the property
 * name, a type name string (System.Guid, System.Net.IPAddress or System.Int32) and the new value.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Routing Definition
    /// </summary>
    [DataContract]
    public class RoutingDefinition : ModelBase
    {
        /// <summary>
        /// ElementId of Data Contract
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // ElementId and Identifier share m_Identifier and are both data members, so the id is
            // serialized twice and setting either changes both, without any AddDiff call.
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
        /// OwnerId
        /// </summary>
        [DataMember()]
        public Guid ParentId
        {
            get { return this.m_ParentId; }
            set
            {
                // ParentId is documented as OwnerId; the setter only stores the Guid and does not
                // check that it refers to an existing parent.
                this.m_ParentId = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("ParentId", "System.Guid", this.m_ParentId);
                }
            }
        }
        private Guid m_ParentId;

        /// <summary>
        /// Source Network Address
        /// </summary>
        [DataMember()]
        public IPAddress SourceAddress
        {
            get { return this.m_SourceAddress; }
            set
            {
                // IPAddress is a reference type, so the field and the AddDiff call receive the
                // same instance the caller passed; a null address is stored and forwarded
                // unchanged.
                this.m_SourceAddress = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("SourceAddress", "System.Net.IPAddress", this.m_SourceAddress);
                }
            }
        }
        private IPAddress m_SourceAddress;

        /// <summary>
        /// Destination Network Address
        /// </summary>
        [DataMember()]
        public IPAddress DestinationAddress
        {
            get { return this.m_DestinationAddress; }
            set
            {
                this.m_DestinationAddress = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("DestinationAddress", "System.Net.IPAddress", this.m_DestinationAddress);
                }
            }
        }
        private IPAddress m_DestinationAddress;

        /// <summary>
        /// Netmask
        /// </summary>
        [DataMember()]
        public IPAddress Netmask
        {
            get { return this.m_Netmask; }
            set
            {
                // The netmask is kept as its own IPAddress beside DestinationAddress; no code here
                // checks that the two share an address family or that the mask is contiguous.
                this.m_Netmask = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("Netmask", "System.Net.IPAddress", this.m_Netmask);
                }
            }
        }
        private IPAddress m_Netmask;

        /// <summary>
        /// NextHopAddress
        /// </summary>
        [DataMember()]
        public IPAddress NextHopAddress
        {
            get { return this.m_NextHopAddress; }
            set
            {
                // NextHopAddress is set independently of the other addresses and is null until
                // assigned, the default for a reference-typed field.
                this.m_NextHopAddress = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("NextHopAddress", "System.Net.IPAddress", this.m_NextHopAddress);
                }
            }
        }
        private IPAddress m_NextHopAddress;

        /// <summary>
        /// Metric
        /// </summary>
        [DataMember()]
        public int Metric
        {
            get { return this.m_Metric; }
            set
            {
                // Metric accepts any int and is stored without a range check; zero and negative
                // values pass straight through to AddDiff.
                this.m_Metric = value;
                if (!this.IgnoreDiffFlag)
                {
                    AddDiff("Metric", "System.Int32", this.m_Metric);
                }
            }
        }
        private int m_Metric;
    }
}
