using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDetailBase", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013.HostDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201.HostDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HostDetail))]
    public class HostDetailBase : ZenvoNor.WebConnector.Models.Responses.Hosts.HostDetailBase {
        
        private string virtualViewPathField;

        private string resourceViewPathField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VirtualViewPath {
            get {
                return this.virtualViewPathField;
            }
            set {
                this.virtualViewPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string ResourceViewPath {
            get {
                return this.resourceViewPathField;
            }
            set {
                this.resourceViewPathField = value;
            }
        }
    }
}
