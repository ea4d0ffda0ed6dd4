using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Groups.v20120304 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.Groups.v20120304")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Groups.v20130406.GroupDetail))]
    public class GroupDetail : ZenvoNor.WebConnector.Models.Responses.Groups.GroupDetail {
        
        private string monitoringProfileField;

        private string monitoringManagerField;

        private string monitoringAccountField;

        private string monitoringPasswordField;

        private string deploymentManagerField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection groupsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MonitoringProfile {
            get {
                return this.monitoringProfileField;
            }
            set {
                this.monitoringProfileField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string MonitoringManager {
            get {
                return this.monitoringManagerField;
            }
            set {
                this.monitoringManagerField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string MonitoringAccount {
            get {
                return this.monitoringAccountField;
            }
            set {
                this.monitoringAccountField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string MonitoringPassword {
            get {
                return this.monitoringPasswordField;
            }
            set {
                this.monitoringPasswordField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string DeploymentManager {
            get {
                return this.deploymentManagerField;
            }
            set {
                this.deploymentManagerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Groups {
            get {
                return this.groupsField;
            }
            set {
                this.groupsField = value;
            }
        }
    }
}
