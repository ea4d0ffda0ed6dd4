namespace ZenvoNor.WebConnector.Models.Base.v20130406
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base.v20130406;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="FirewallSetting", Namespace="ZenvoNor.WebConnector.Models.Base.v20130406")]
    public partial class FirewallSetting : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string FirewallField;
        
        private bool AddressTranslationField;

        private PacketFilteringRules PacketFilteringRulesField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string Firewall
        {
            get
            {
                return this.FirewallField;
            }
            set
            {
                this.FirewallField = value;
            }
        }
        
        [DataMemberAttribute(Order=1)]
        public bool AddressTranslation
        {
            get
            {
                return this.AddressTranslationField;
            }
            set
            {
                this.AddressTranslationField = value;
            }
        }

        [DataMemberAttribute(Order = 2)]
        public PacketFilteringRules PacketFilteringRules
        {
            get
            {
                return this.PacketFilteringRulesField;
            }
            set
            {
                this.PacketFilteringRulesField = value;
            }
        }
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="PacketFilteringRule", Namespace="ZenvoNor.WebConnector.Models.Base.v20130406")]
    public partial class PacketFilteringRule : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string ProtocolField;

        private string SourceIPAddressField;

        private int SourcePortField;

        private string DestinationIPAddressField;

        private int DestinationPortField;

        private string ActionField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string Protocol
        {
            get
            {
                return this.ProtocolField;
            }
            set
            {
                this.ProtocolField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string SourceIPAddress
        {
            get
            {
                return this.SourceIPAddressField;
            }
            set
            {
                this.SourceIPAddressField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int SourcePort
        {
            get
            {
                return this.SourcePortField;
            }
            set
            {
                this.SourcePortField = value;
            }
        }
        
        [DataMemberAttribute(Order=3)]
        public string DestinationIPAddress
        {
            get
            {
                return this.DestinationIPAddressField;
            }
            set
            {
                this.DestinationIPAddressField = value;
            }
        }
        
        [DataMemberAttribute(Order=4)]
        public int DestinationPort
        {
            get
            {
                return this.DestinationPortField;
            }
            set
            {
                this.DestinationPortField = value;
            }
        }

        [DataMemberAttribute(Order = 5)]
        public string Action
        {
            get
            {
                return this.ActionField;
            }
            set
            {
                this.ActionField = value;
            }
        }
    }
}
