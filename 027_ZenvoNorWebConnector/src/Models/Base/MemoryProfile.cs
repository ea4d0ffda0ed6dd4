namespace ZenvoNor.WebConnector.Models.Base {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContract(Name = "MemoryProfile", Namespace = "ZenvoNor.WebConnector.Models.Base")]
    public partial class MemoryProfile : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int SizeField;
        
        private string ShareField;
        
        private int LimitField;
        
        private int ReservationField;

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
        public int Size
        {
            get
            {
                return this.SizeField;
            }
            set
            {
                this.SizeField = value;
            }
        }
        
        [DataMember(Order=1)]
        public string Share
        {
            get
            {
                return this.ShareField;
            }
            set
            {
                this.ShareField = value;
            }
        }
        
        [DataMember(Order=2)]
        public int Limit
        {
            get
            {
                return this.LimitField;
            }
            set
            {
                this.LimitField = value;
            }
        }
        
        [DataMember(Order=3)]
        public int Reservation
        {
            get
            {
                return this.ReservationField;
            }
            set
            {
                this.ReservationField = value;
            }
        }
    }
}
