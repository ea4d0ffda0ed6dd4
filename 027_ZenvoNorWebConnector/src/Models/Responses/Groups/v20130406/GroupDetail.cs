using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Groups.v20130406 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Groups.v20130406")]
    public class GroupDetail : ZenvoNor.WebConnector.Models.Responses.Groups.v20120304.GroupDetail {
        
        private string typeField;
        
        private string machineTypeField;

        private string tenantIDField;

        private string resourcePoolField;

        private string optimizedStartupField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string MachineType {
            get {
                return this.machineTypeField;
            }
            set {
                this.machineTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string TenantID {
            get {
                return this.tenantIDField;
            }
            set {
                this.tenantIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string ResourcePool {
            get {
                return this.resourcePoolField;
            }
            set {
                this.resourcePoolField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string OptimizedStartup {
            get {
                return this.optimizedStartupField;
            }
            set {
                this.optimizedStartupField = value;
            }
        }
    }
}
