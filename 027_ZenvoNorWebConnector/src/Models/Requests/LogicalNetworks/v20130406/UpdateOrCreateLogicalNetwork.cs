namespace ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20130406 {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateOrCreateLogicalNetwork", Namespace="ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v2013" +
        "0406")]
    public partial class UpdateOrCreateLogicalNetwork : ZenvoNor.WebConnector.Models.Requests.LogicalNetworks.v20121020.UpdateOrCreateLogicalNetworkBase {
        
        private ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail PortGroupField;
        private ZenvoNor.WebConnector.Models.Base.v20121020.IPAddressPool IPAddressPoolField;
        private ZenvoNor.WebConnector.Models.Base.v20130406.FirewallSetting FirewallSettingField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail PortGroup {
            get {
                return this.PortGroupField;
            }
            set {
                this.PortGroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public ZenvoNor.WebConnector.Models.Base.v20121020.IPAddressPool IPAddressPool {
            get {
                return this.IPAddressPoolField;
            }
            set {
                this.IPAddressPoolField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20130406.FirewallSetting FirewallSetting {
            get {
                return this.FirewallSettingField;
            }
            set {
                this.FirewallSettingField = value;
            }
        }
    }
}
