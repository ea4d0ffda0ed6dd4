namespace ZenvoNor.WebConnector.Models.Base {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.KnownType(typeof(v20141225.HostProfile))]
    [System.Runtime.Serialization.KnownType(typeof(v20140410.HostProfile))]
    [DataContract(Name = "HostProfile", Namespace = "ZenvoNor.WebConnector.Models.Base")]
    public partial class HostProfile : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string AccountField;
        
        private string PasswordField;
        
        private string OwnerField;
        
        private string OrganizationField;
        
        private string TimezoneField;
        
        private string ProductKeyField;
        
        private string DomainTypeField;
        
        private string NetworkNameField;
        
        private string DomainAccountField;
        
        private string DomainPasswordField;
        
        private string LicenseModeField;
        
        private int MaxConnectionField;
        
        private string DomainSuffixField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMember]
        public string Account
        {
            get
            {
                return this.AccountField;
            }
            set
            {
                this.AccountField = value;
            }
        }
        
        [DataMember]
        public string Password
        {
            get
            {
                return this.PasswordField;
            }
            set
            {
                this.PasswordField = value;
            }
        }
        
        [DataMember(Order=2)]
        public string Owner
        {
            get
            {
                return this.OwnerField;
            }
            set
            {
                this.OwnerField = value;
            }
        }
        
        [DataMember(Order=3)]
        public string Organization
        {
            get
            {
                return this.OrganizationField;
            }
            set
            {
                this.OrganizationField = value;
            }
        }
        
        [DataMember(Order=4)]
        public string Timezone
        {
            get
            {
                return this.TimezoneField;
            }
            set
            {
                this.TimezoneField = value;
            }
        }
        
        [DataMember(Order=5)]
        public string ProductKey
        {
            get
            {
                return this.ProductKeyField;
            }
            set
            {
                this.ProductKeyField = value;
            }
        }
        
        [DataMember(Order=6)]
        public string DomainType
        {
            get
            {
                return this.DomainTypeField;
            }
            set
            {
                this.DomainTypeField = value;
            }
        }
        
        [DataMember(Order=7)]
        public string NetworkName
        {
            get
            {
                return this.NetworkNameField;
            }
            set
            {
                this.NetworkNameField = value;
            }
        }
        
        [DataMember(Order=8)]
        public string DomainAccount
        {
            get
            {
                return this.DomainAccountField;
            }
            set
            {
                this.DomainAccountField = value;
            }
        }
        
        [DataMember(Order=9)]
        public string DomainPassword
        {
            get
            {
                return this.DomainPasswordField;
            }
            set
            {
                this.DomainPasswordField = value;
            }
        }
        
        [DataMember(Order=10)]
        public string LicenseMode
        {
            get
            {
                return this.LicenseModeField;
            }
            set
            {
                this.LicenseModeField = value;
            }
        }
        
        [DataMember(Order=11)]
        public int MaxConnection
        {
            get
            {
                return this.MaxConnectionField;
            }
            set
            {
                this.MaxConnectionField = value;
            }
        }
        
        [DataMember(Order=12)]
        public string DomainSuffix
        {
            get
            {
                return this.DomainSuffixField;
            }
            set
            {
                this.DomainSuffixField = value;
            }
        }
    }
}
