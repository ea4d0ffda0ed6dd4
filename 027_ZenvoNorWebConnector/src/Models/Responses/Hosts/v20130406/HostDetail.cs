using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20130406")]
    public class HostDetail : HostDetailBase {
        
        private ZenvoNor.WebConnector.Models.Base.MachineProfile machineProfileField;
        
        private ZenvoNor.WebConnector.Models.Base.NetworkProfiles networkProfilesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.MachineProfile MachineProfile {
            get {
                return this.machineProfileField;
            }
            set {
                this.machineProfileField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.NetworkProfiles NetworkProfiles {
            get {
                return this.networkProfilesField;
            }
            set {
                this.networkProfilesField = value;
            }
        }
    }
}
