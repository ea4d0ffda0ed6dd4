namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="PortGroups", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020", ItemName="PortGroup")]
    public class PortGroups : System.Collections.Generic.List<PortGroupDetail> {
    }
}
