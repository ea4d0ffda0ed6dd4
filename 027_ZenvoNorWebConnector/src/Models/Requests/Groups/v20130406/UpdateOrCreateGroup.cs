namespace ZenvoNor.WebConnector.Models.Requests.Groups.v20130406
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="UpdateOrCreateGroup", Namespace="ZenvoNor.WebConnector.Models.Requests.Groups.v20130406")]
    public partial class UpdateOrCreateGroup : global::ZenvoNor.WebConnector.Models.Requests.Groups.v20120304.UpdateOrCreateGroup
    {
        
        private string TypeField;
        
        private string MachineTypeField;
        
        private string TenantIDField;
        
        private string ResourcePoolField;

        private string OptimizedStartupField;

        [DataMemberAttribute()]
        public string Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                this.TypeField = value;
            }
        }
        
        [DataMemberAttribute(Order=1)]
        public string MachineType
        {
            get
            {
                return this.MachineTypeField;
            }
            set
            {
                this.MachineTypeField = value;
            }
        }
        
        [DataMemberAttribute(Order=2)]
        public string TenantID
        {
            get
            {
                return this.TenantIDField;
            }
            set
            {
                this.TenantIDField = value;
            }
        }
        
        [DataMemberAttribute(Order=3)]
        public string ResourcePool
        {
            get
            {
                return this.ResourcePoolField;
            }
            set
            {
                this.ResourcePoolField = value;
            }
        }
        
        [DataMemberAttribute(Order=4)]
        public string OptimizedStartup
        {
            get
            {
                return this.OptimizedStartupField;
            }
            set
            {
                this.OptimizedStartupField = value;
            }
        }
    }
}
