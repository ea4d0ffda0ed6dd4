namespace ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20140410 {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourcePoolCompound", Namespace="ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20140410")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail))]
    public class ResourcePoolCompound : ZenvoNor.WebConnector.Models.Responses.ResourcePools.ResourcePoolCompound {
        
        private ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemSimples HostSystemsField;

        private ZenvoNor.WebConnector.Models.Base.v20121020.Datastores DatastoresField;

        private ZenvoNor.WebConnector.Models.Base.v20121020.LUNs2 LUNsField;

        private ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups2 PortGroupsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemSimples HostSystems {
            get {
                return this.HostSystemsField;
            }
            set {
                this.HostSystemsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public ZenvoNor.WebConnector.Models.Base.v20121020.Datastores Datastores {
            get {
                return this.DatastoresField;
            }
            set {
                this.DatastoresField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20121020.LUNs2 LUNs {
            get {
                return this.LUNsField;
            }
            set {
                this.LUNsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups2 PortGroups {
            get {
                return this.PortGroupsField;
            }
            set {
                this.PortGroupsField = value;
            }
        }
    }
}
