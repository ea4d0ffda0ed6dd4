namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225 {

    /// <summary>
    /// ディスクボリューム削除リクエストボディ
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReleaseDiskVolume", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225")]
    public class ReleaseDiskVolume : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection HostsField;

        private ZenvoNor.WebConnector.Models.Base.StringCollection NamesField;

        private ZenvoNor.WebConnector.Models.Base.IntCollection NumbersField;

        private string DiskArrayField;

        private string SerialNumberField;

        private ZenvoNor.WebConnector.Models.Base.IntCollection HBANumbersField;

        private System.Nullable<bool> DetachField;

        private System.Nullable<bool> ForceField;
  
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Hosts {
            get {
                return this.HostsField;
            }
            set {
                this.HostsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.StringCollection Names {
            get {
                return this.NamesField;
            }
            set {
                this.NamesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.IntCollection Numbers {
            get {
                return this.NumbersField;
            }
            set {
                this.NumbersField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string DiskArray {
            get {
                return this.DiskArrayField;
            }
            set {
                this.DiskArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                this.SerialNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public ZenvoNor.WebConnector.Models.Base.IntCollection HBANumbers {
            get {
                return this.HBANumbersField;
            }
            set {
                this.HBANumbersField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Nullable<bool> Detach {
            get {
                return this.DetachField;
            }
            set {
                this.DetachField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<bool> Force {
            get {
                return this.ForceField;
            }
            set {
                this.ForceField = value;
            }
        }
    }
}
