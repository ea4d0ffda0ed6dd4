namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IPAddressRange", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    public class IPAddressRange : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;

        private string StartAddressField;
        
        private string EndAddressField;

        private string PublicStartAddressField;

        private string PublicEndAddressField;
        
        private bool ExcludedAddressField;

        private bool ManagementLanField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StartAddress {
            get {
                return this.StartAddressField;
            }
            set {
                this.StartAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string EndAddress {
            get {
                return this.EndAddressField;
            }
            set {
                this.EndAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string PublicStartAddress {
            get {
                return this.PublicStartAddressField;
            }
            set {
                this.PublicStartAddressField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string PublicEndAddress {
            get {
                return this.PublicEndAddressField;
            }
            set {
                this.PublicEndAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public bool ExcludedAddress {
            get {
                return this.ExcludedAddressField;
            }
            set {
                this.ExcludedAddressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public bool ManagementLan {
            get {
                return this.ManagementLanField;
            }
            set {
                this.ManagementLanField = value;
            }
        }
    }
}
