namespace ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020 {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TemplateDetailBase", Namespace="ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410.TemplateDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TemplateDetail))]
    public partial class TemplateDetailBase : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        private int CostField;
        private string MasterVMField;
        private string ImageField;
        private string HostSystemField;
        private string MasterVMPasswordField;
        private bool EnableVMModeField;
        private string CreateTimeField;
        private ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile HostProfileField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int Cost {
            get {
                return this.CostField;
            }
            set {
                this.CostField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string MasterVM {
            get {
                return this.MasterVMField;
            }
            set {
                this.MasterVMField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Image {
            get {
                return this.ImageField;
            }
            set {
                this.ImageField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string HostSystem {
            get {
                return this.HostSystemField;
            }
            set {
                this.HostSystemField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string MasterVMPassword {
            get {
                return this.MasterVMPasswordField;
            }
            set {
                this.MasterVMPasswordField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public bool EnableVMMode {
            get {
                return this.EnableVMModeField;
            }
            set {
                this.EnableVMModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string CreateTime {
            get {
                return this.CreateTimeField;
            }
            set {
                this.CreateTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public ZenvoNor.WebConnector.Models.Base.v20121020.TemplateHostProfile HostProfile {
            get {
                return this.HostProfileField;
            }
            set {
                this.HostProfileField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="Templates", Namespace="ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020", ItemName="Template")]
    public partial class Templates : System.Collections.Generic.List<TemplateDetail> {
    }
}
