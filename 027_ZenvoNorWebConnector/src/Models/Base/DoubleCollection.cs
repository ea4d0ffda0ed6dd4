namespace ZenvoNor.WebConnector.Models.Base {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="DoubleCollection", Namespace="ZenvoNor.WebConnector.Models.Base", ItemName="Double")]
    public partial class DoubleCollection : System.Collections.Generic.List<double> {
    }
}
