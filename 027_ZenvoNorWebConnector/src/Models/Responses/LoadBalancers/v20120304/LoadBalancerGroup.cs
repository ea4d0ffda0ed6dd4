namespace ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304 {

    /// <summary>
    /// ロードバランサグループ情報
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoadBalancerGroup", Namespace="ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304")]
    public class LoadBalancerGroup : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;

        private string LoadBalancerField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection GroupsField;

        private ZenvoNor.WebConnector.Models.Base.v20120304.VirtualServer VirtualServerField;

        private ZenvoNor.WebConnector.Models.Base.v20120304.RealServer RealServerField;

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
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string LoadBalancer {
            get {
                return this.LoadBalancerField;
            }
            set {
                this.LoadBalancerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Groups {
            get {
                return this.GroupsField;
            }
            set {
                this.GroupsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public ZenvoNor.WebConnector.Models.Base.v20120304.VirtualServer VirtualServer {
            get {
                return this.VirtualServerField;
            }
            set {
                this.VirtualServerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public ZenvoNor.WebConnector.Models.Base.v20120304.RealServer RealServer {
            get {
                return this.RealServerField;
            }
            set {
                this.RealServerField = value;
            }
        }
    }

    /// <summary>
    /// ロードバランサグループ情報配列
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="LoadBalancerGroups", Namespace="ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304", ItemName="LoadBalancerGroup")]
    public class LoadBalancerGroups : System.Collections.Generic.List<ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup> {
    }
}
