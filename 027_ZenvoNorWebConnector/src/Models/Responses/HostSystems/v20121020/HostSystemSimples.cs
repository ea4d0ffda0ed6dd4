namespace ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="HostSystemSimples", Namespace="ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020", ItemName="HostSystem")]
    public class HostSystemSimples : System.Collections.Generic.List<HostSystemSimple> {
    }
}
