namespace ZenvoNor.WebConnector.Models.Requests.Groups.v20120304
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="UpdateOrCreateGroup", Namespace="ZenvoNor.WebConnector.Models.Requests.Groups.v20120304")]
    [KnownType(typeof(global::ZenvoNor.WebConnector.Models.Requests.Groups.v20130406.UpdateOrCreateGroup))]
    public partial class UpdateOrCreateGroup : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string OSTypeField;
        
        private string NameField;
        
        private bool EnableMonitoringField;
        
        private string MonitoringIntervalField;
        
        private string MonitoringProfileField;
        
        private string MonitoringManagerField;
        
        private string MonitoringAccountField;
        
        private string MonitoringPasswordField;
        
        private string DeploymentManagerField;

        private StringCollection LoadBalancersField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string OSType
        {
            get
            {
                return this.OSTypeField;
            }
            set
            {
                this.OSTypeField = value;
            }
        }
        
        [DataMemberAttribute(Order=1)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
        
        [DataMemberAttribute(Order=2)]
        public bool EnableMonitoring
        {
            get
            {
                return this.EnableMonitoringField;
            }
            set
            {
                this.EnableMonitoringField = value;
            }
        }
        
        [DataMemberAttribute(Order = 3)]
        public string MonitoringInterval
        {
            get
            {
                return this.MonitoringIntervalField;
            }
            set
            {
                this.MonitoringIntervalField = value;
            }
        }
        
        [DataMemberAttribute(Order=4)]
        public string MonitoringProfile
        {
            get
            {
                return this.MonitoringProfileField;
            }
            set
            {
                this.MonitoringProfileField = value;
            }
        }
        
        [DataMemberAttribute(Order=5)]
        public string MonitoringManager
        {
            get
            {
                return this.MonitoringManagerField;
            }
            set
            {
                this.MonitoringManagerField = value;
            }
        }
        
        [DataMemberAttribute(Order=6)]
        public string MonitoringAccount
        {
            get
            {
                return this.MonitoringAccountField;
            }
            set
            {
                this.MonitoringAccountField = value;
            }
        }
        
        [DataMemberAttribute(Order=7)]
        public string MonitoringPassword
        {
            get
            {
                return this.MonitoringPasswordField;
            }
            set
            {
                this.MonitoringPasswordField = value;
            }
        }
        
        [DataMemberAttribute(Order=8)]
        public string DeploymentManager
        {
            get
            {
                return this.DeploymentManagerField;
            }
            set
            {
                this.DeploymentManagerField = value;
            }
        }

        [DataMemberAttribute(Order = 9)]
        public StringCollection LoadBalancers
        {
            get
            {
                return this.LoadBalancersField;
            }
            set
            {
                this.LoadBalancersField = value;
            }
        }
    }
}
