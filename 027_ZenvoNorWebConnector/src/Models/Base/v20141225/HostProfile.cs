using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Base.v20141225 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostProfile", Namespace="ZenvoNor.WebConnector.Models.Base.v20141225")]
    public class HostProfile : ZenvoNor.WebConnector.Models.Base.v20140410.HostProfile {
        
        private string oSTypeField;
        
        private string oSNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OSType {
            get {
                return this.oSTypeField;
            }
            set {
                this.oSTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string OSName {
            get {
                return this.oSNameField;
            }
            set {
                this.oSNameField = value;
            }
        }
    }
}
