using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Hosts {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Snapshot", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts")]
    public class Snapshot : System.Runtime.Serialization.IExtensibleDataObject {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string nameField;

        private string parentField;

        private bool currentField;

        private string createTimeField;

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
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Parent {
            get {
                return this.parentField;
            }
            set {
                this.parentField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public bool Current {
            get {
                return this.currentField;
            }
            set {
                this.currentField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string CreateTime {
            get {
                return this.createTimeField;
            }
            set {
                this.createTimeField = value;
            }
        }
    }
}
