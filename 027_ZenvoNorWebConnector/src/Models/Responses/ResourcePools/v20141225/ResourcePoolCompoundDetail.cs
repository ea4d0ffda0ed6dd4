namespace ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourcePoolCompoundDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225")]
    public class ResourcePoolCompoundDetail : ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20140410.ResourcePoolCompound {
        
        private ZenvoNor.WebConnector.Models.Base.v20141225.vCPU vCPUField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20141225.vCPU vCPU {
            get {
                return this.vCPUField;
            }
            set {
                this.vCPUField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourcePoolCompound", Namespace="ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225")]
    public class ResourcePoolCompound : ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolCompound {
        
        private ZenvoNor.WebConnector.Models.Base.v20141225.vCPU vCPUField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20141225.vCPU vCPU {
            get {
                return this.vCPUField;
            }
            set {
                this.vCPUField = value;
            }
        }
    }
}
