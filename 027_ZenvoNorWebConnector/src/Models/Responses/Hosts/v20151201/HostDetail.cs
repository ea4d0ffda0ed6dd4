namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201")]
    public class HostDetail : ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410.HostDetail {
        
        private ZenvoNor.WebConnector.Models.Base.v20151201.DeploySoftwareSettings SoftwaresField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20151201.DeploySoftwareSettings Softwares {
            get {
                return this.SoftwaresField;
            }
            set {
                this.SoftwaresField = value;
            }
        }
    }
}
