namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="HostSearchResults", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013", ItemName="Host")]
    public class HostSearchResults : System.Collections.Generic.List<HostSearchResult> {
    }
}
