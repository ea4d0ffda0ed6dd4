namespace ZenvoNor.WebConnector.Models.Responses.ResourcePools {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name = "Resource", Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools")]
        public class Resource : object, System.Runtime.Serialization.IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;

        private string UnitField;

        private long CapacityField;

        private long ConsumedField;

        private long UnusedField;

        private long ReservedField;

        private long ActuallyUsedField;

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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Unit
        {
            get
            {
                return this.UnitField;
            }
            set
            {
                this.UnitField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 2)]
        public long Capacity
        {
            get
            {
                return this.CapacityField;
            }
            set
            {
                this.CapacityField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 3)]
        public long Consumed
        {
            get
            {
                return this.ConsumedField;
            }
            set
            {
                this.ConsumedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 4)]
        public long Unused
        {
            get
            {
                return this.UnusedField;
            }
            set
            {
                this.UnusedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 5)]
        public long Reserved
        {
            get
            {
                return this.ReservedField;
            }
            set
            {
                this.ReservedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 6)]
        public long ActuallyUsed
        {
            get
            {
                return this.ActuallyUsedField;
            }
            set
            {
                this.ActuallyUsedField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Runtime.Serialization.CollectionDataContractAttribute(Name = "Resources", Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools", ItemName = "Resource")]
        public class Resources : System.Collections.Generic.List<Resource>
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name = "ResourcePoolCompound", Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools")]
        [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20121020.ResourcePoolCompound))]
        [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20140410.ResourcePoolCompound))]
        [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompound))]
        [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.ResourcePools.v20141225.ResourcePoolCompoundDetail))]
        public class ResourcePoolCompound : object, System.Runtime.Serialization.IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NameField;

        private string TypeField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection GroupsField;

        private bool OverCommitField;

        private Resources ResourcesField;

        private ResourcePoolCompounds SubResourcePoolsField;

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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute(Order = 2)]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Groups
        {
            get
            {
                return this.GroupsField;
            }
            set
            {
                this.GroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 3)]
        public bool OverCommit
        {
            get
            {
                return this.OverCommitField;
            }
            set
            {
                this.OverCommitField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 4)]
        public Resources Resources
        {
            get
            {
                return this.ResourcesField;
            }
            set
            {
                this.ResourcesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 5)]
        public ResourcePoolCompounds SubResourcePools
        {
            get
            {
                return this.SubResourcePoolsField;
            }
            set
            {
                this.SubResourcePoolsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Runtime.Serialization.CollectionDataContractAttribute(Name = "ResourcePoolCompounds", Namespace = "ZenvoNor.WebConnector.Models.Responses.ResourcePools", ItemName = "ResourcePoolCompound")]
        public class ResourcePoolCompounds : System.Collections.Generic.List<ResourcePoolCompound>
    {
    }

}
