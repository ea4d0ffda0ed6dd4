namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20130406 {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DiskArray", Namespace="ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public partial class DiskArray : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        private string SerialNumberField;
        private string TypeField;
        private long LimitSizeField;
        private long AllocatedSizeField;
        private long PhysicalCapacityField;
        private long ConsumedSizeField;
        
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
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                this.SerialNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                this.TypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public long LimitSize {
            get {
                return this.LimitSizeField;
            }
            set {
                this.LimitSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public long AllocatedSize {
            get {
                return this.AllocatedSizeField;
            }
            set {
                this.AllocatedSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public long PhysicalCapacity {
            get {
                return this.PhysicalCapacityField;
            }
            set {
                this.PhysicalCapacityField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public long ConsumedSize {
            get {
                return this.ConsumedSizeField;
            }
            set {
                this.ConsumedSizeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DiskVolume", Namespace="ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Responses.Storages.v20141225.DiskVolume))]
    public partial class DiskVolume : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string NameField;
        private int NumberField;
        private string UniqueIdField;
        private string StoragePoolField;
        private bool SharedField;
        private bool UsedField;
        private long SizeField;
        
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
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number {
            get {
                return this.NumberField;
            }
            set {
                this.NumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UniqueId {
            get {
                return this.UniqueIdField;
            }
            set {
                this.UniqueIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string StoragePool {
            get {
                return this.StoragePoolField;
            }
            set {
                this.StoragePoolField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public bool Shared {
            get {
                return this.SharedField;
            }
            set {
                this.SharedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public bool Used {
            get {
                return this.UsedField;
            }
            set {
                this.UsedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public long Size {
            get {
                return this.SizeField;
            }
            set {
                this.SizeField = value;
            }
        }
    }
}
