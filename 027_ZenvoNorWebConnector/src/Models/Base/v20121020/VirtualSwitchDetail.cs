namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VirtualSwitchDetail", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    public class VirtualSwitchDetail : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;

        private string TypeField;

        private NICs NICsField;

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
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public NICs NICs {
            get {
                return this.NICsField;
            }
            set {
                this.NICsField = value;
            }
        }
    }
}
