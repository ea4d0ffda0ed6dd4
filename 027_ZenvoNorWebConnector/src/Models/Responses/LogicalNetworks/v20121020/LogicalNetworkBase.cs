namespace ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020 {

    /// <summary>
    /// 論理ネットワーク情報
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogicalNetworkBase", Namespace="ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20121020.LogicalNetwork))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20131013.LogicalNetwork))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20130406.LogicalNetwork))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20140410.LogicalNetwork))]
    public class LogicalNetworkBase : ZenvoNor.WebConnector.Models.Responses.LogicalNetworks.v20120304.LogicalNetworkBase {
        
        private string ScopeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Scope {
            get {
                return this.ScopeField;
            }
            set {
                this.ScopeField = value;
            }
        }
    }
}
