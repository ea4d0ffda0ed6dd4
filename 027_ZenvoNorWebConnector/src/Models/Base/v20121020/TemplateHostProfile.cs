namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TemplateHostProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    public class TemplateHostProfile : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string OSTypeField;

        private string OSNameField;
        
        private string OwnerField;
        
        private string OrganizationField;
        
        private string TimezoneField;
        
        private string ProductKeyField;
        
        private string LicenseModeField;
        
        private int MaxConnectionField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OSType {
            get {
                return this.OSTypeField;
            }
            set {
                this.OSTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string OSName {
            get {
                return this.OSNameField;
            }
            set {
                this.OSNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Owner {
            get {
                return this.OwnerField;
            }
            set {
                this.OwnerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Organization {
            get {
                return this.OrganizationField;
            }
            set {
                this.OrganizationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Timezone {
            get {
                return this.TimezoneField;
            }
            set {
                this.TimezoneField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string ProductKey {
            get {
                return this.ProductKeyField;
            }
            set {
                this.ProductKeyField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string LicenseMode {
            get {
                return this.LicenseModeField;
            }
            set {
                this.LicenseModeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public int MaxConnection {
            get {
                return this.MaxConnectionField;
            }
            set {
                this.MaxConnectionField = value;
            }
        }
    }
}
