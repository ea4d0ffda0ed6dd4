using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HostSearchResult", Namespace="ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013")]
    public class HostSearchResult : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string uUIDField;
        
        private string pathField;
        
        private string virtualViewPathField;
        
        private string resourceViewPathField;
        
        private string operatingSystemField;
        
        private string statusField;
        
        private string executeStatusField;
        
        private ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators hostSystemField;
        
        private string datastoreField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UUID {
            get {
                return this.uUIDField;
            }
            set {
                this.uUIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string VirtualViewPath {
            get {
                return this.virtualViewPathField;
            }
            set {
                this.virtualViewPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string ResourceViewPath {
            get {
                return this.resourceViewPathField;
            }
            set {
                this.resourceViewPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string OperatingSystem {
            get {
                return this.operatingSystemField;
            }
            set {
                this.operatingSystemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string ExecuteStatus {
            get {
                return this.executeStatusField;
            }
            set {
                this.executeStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public ZenvoNor.WebConnector.Models.Base.v20131013.HostDesignators HostSystem {
            get {
                return this.hostSystemField;
            }
            set {
                this.hostSystemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string Datastore {
            get {
                return this.datastoreField;
            }
            set {
                this.datastoreField = value;
            }
        }
    }
}
