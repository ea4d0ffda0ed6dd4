namespace ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="HostSystemDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410" +
        "")]
    public partial class HostSystemDetail : global::ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemDetailBase
    {
        
        private string VirtualViewPathField;
        
        private string ResourceViewPathField;
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles NetworkProfilesField;
        
        private ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups PortGroupsField;

        private ZenvoNor.WebConnector.Models.Base.v20131013.Datastores DatastoresField;

        [DataMemberAttribute()]
        public string VirtualViewPath
        {
            get
            {
                return this.VirtualViewPathField;
            }
            set
            {
                this.VirtualViewPathField = value;
            }
        }

        [DataMemberAttribute(Order=1)]
        public string ResourceViewPath
        {
            get
            {
                return this.ResourceViewPathField;
            }
            set
            {
                this.ResourceViewPathField = value;
            }
        }
        
        [DataMemberAttribute(Order=2)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.NetworkProfiles NetworkProfiles
        {
            get
            {
                return this.NetworkProfilesField;
            }
            set
            {
                this.NetworkProfilesField = value;
            }
        }
        
        [DataMemberAttribute(Order=3)]
        public ZenvoNor.WebConnector.Models.Base.v20140410.PortGroups PortGroups
        {
            get
            {
                return this.PortGroupsField;
            }
            set
            {
                this.PortGroupsField = value;
            }
        }

        [DataMemberAttribute(Order = 4)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.Datastores Datastores
        {
            get
            {
                return this.DatastoresField;
            }
            set
            {
                this.DatastoresField = value;
            }
        }


    }


    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [CollectionDataContractAttribute(Name="HostSystems", Namespace="ZenvoNor.WebConnector.Models.Responses.HostSystems.v20140410" +
        "", ItemName="HostSystem")]
    public partial class HostSystems : System.Collections.Generic.List<HostSystemDetail>
    {
    }
}
