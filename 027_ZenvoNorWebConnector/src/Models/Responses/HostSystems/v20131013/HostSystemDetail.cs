namespace ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZenvoNor.WebConnector.Models.Base.v20121020;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="HostSystemDetail", Namespace="ZenvoNor.WebConnector.Models.Responses.HostSystems.v20131013" +
        "")]
    public partial class HostSystemDetail : global::ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020.HostSystemDetailBase
    {
        
        private Models.Base.NetworkProfiles NetworkProfilesField;
        
        private global::ZenvoNor.WebConnector.Models.Base.v20121020.PortGroups PortGroupsField;

        private ZenvoNor.WebConnector.Models.Base.v20131013.Datastores DatastoresField;

        [DataMemberAttribute()]
        public Models.Base.NetworkProfiles NetworkProfiles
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

        [DataMemberAttribute()]
        public global::ZenvoNor.WebConnector.Models.Base.v20121020.PortGroups PortGroups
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

        [DataMemberAttribute(Order = 2)]
        public global::ZenvoNor.WebConnector.Models.Base.v20131013.Datastores Datastores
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
}
