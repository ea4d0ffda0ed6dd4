/*
 * Holds a virtual tenant network's settings for data-contract serialization: its controller's Guid
 * and name, the network name and the VirtualBridgeDefinition array. ControllerId, ControllerName
 * and VirtualTenantNetworkName store the value and then call AddDiff unless IgnoreDiffFlag is
 * true. Identifier, ElementId and VirtualBridgeDefinitions assign without recording; a change made
 * through a bridge's own setters goes to that bridge's AddDiff, not to this object's.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// VirtualTenantNetworkSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class VirtualTenantNetworkSetting : ModelBase
    {
        private Guid m_Identifier;
        private Guid m_ControllerId;
        private string m_ControllerName;
        private VirtualBridgeDefinition[] m_VirtualBridgeDefinitions;
        private string m_VirtualTenantNetworkName;

        /// <summary>
        /// Reads and writes Identifier, so setting the key through either name records nothing.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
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
        public Guid ControllerId
        {
            get { return m_ControllerId; }
            set
            {
                m_ControllerId = value;
                // The controller's Guid and name are separate members; each records its own entry
                // and setting one never updates the other.
                if (this.IgnoreDiffFlag == false) AddDiff("ControllerId", this.m_ControllerId.GetType().FullName, this.m_ControllerId);
            }
        }

        [DataMember]
        public string ControllerName
        {
            get { return m_ControllerName; }
            set
            {
                m_ControllerName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ControllerName", "System.String", this.m_ControllerName);
            }
        }

        [DataMember]
        public VirtualBridgeDefinition[] VirtualBridgeDefinitions
        {
            get { return m_VirtualBridgeDefinitions; }
            // Replacing the array records nothing here, and the array reference is stored as
            // given, so later edits to its elements reach this object.
            set { m_VirtualBridgeDefinitions = value; }
        }

        [DataMember]
        public string VirtualTenantNetworkName
        {
            get { return m_VirtualTenantNetworkName; }
            set
            {
                m_VirtualTenantNetworkName = value;
                // Recorded as System.String under VirtualTenantNetworkName; null is stored and
                // passed to AddDiff as is.
                if (this.IgnoreDiffFlag == false) AddDiff("VirtualTenantNetworkName", "System.String", this.m_VirtualTenantNetworkName);
            }
        }
    }
}
