using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013")]
    public class HostDetail : ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406.HostDetailBase {
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.MachineProfile machineProfileField;

        private ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles networkProfilesField;

        private ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators hostSystemField;

        private string datastoreField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20131013.MachineProfile MachineProfile {
            get {
                return this.machineProfileField;
            }
            set {
                this.machineProfileField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles NetworkProfiles {
            get {
                return this.networkProfilesField;
            }
            set {
                this.networkProfilesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators HostSystem {
            get {
                return this.hostSystemField;
            }
            set {
                this.hostSystemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Datastore {
            get {
                return this.datastoreField;
            }
            set {
                this.datastoreField = value;
            }
        }
    }
}
