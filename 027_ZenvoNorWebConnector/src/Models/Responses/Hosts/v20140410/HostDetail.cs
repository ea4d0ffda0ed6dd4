namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201.HostDetail))]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20140410")]
    public class HostDetail : ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetailBase {
        
        private ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfileField;
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles NetworkProfilesField;
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators HostSystemField;
        
        private string DatastoreField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile MachineProfile {
            get {
                return this.MachineProfileField;
            }
            set {
                this.MachineProfileField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles NetworkProfiles {
            get {
                return this.NetworkProfilesField;
            }
            set {
                this.NetworkProfilesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators HostSystem {
            get {
                return this.HostSystemField;
            }
            set {
                this.HostSystemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Datastore {
            get {
                return this.DatastoreField;
            }
            set {
                this.DatastoreField = value;
            }
        }
    }
}
