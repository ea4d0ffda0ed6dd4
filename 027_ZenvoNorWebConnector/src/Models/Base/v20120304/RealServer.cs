namespace ZenvoNor.WebConnector.Models.Base.v20120304 {

    /// <summary>
    /// 実サーバ情報
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RealServer", Namespace="ZenvoNor.WebConnector.Models.Base.v20120304")]
    public class RealServer : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string NetworkAddressField;

        private string SubnetMaskField;

        private int PortField;

        private int WeightField;

        private string ClientIPAddressFromField;

        private string ClientIPAddressToField;

        private string ClientURLField;

        private string ClientContentTypeField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// IPアドレス(192.168.1.1)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NetworkAddress {
            get {
                return this.NetworkAddressField;
            }
            set {
                this.NetworkAddressField = value;
            }
        }
        
        /// <summary>
        /// サプネットマスク。Not Null Not Empty。
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubnetMask {
            get {
                return this.SubnetMaskField;
            }
            set {
                this.SubnetMaskField = value;
            }
        }
        
        /// <summary>
        /// ポート番号。Not Null Not Empty。
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int Port {
            get {
                return this.PortField;
            }
            set {
                this.PortField = value;
            }
        }
        
        /// <summary>
        /// 重み。Not Null Not Empty。1-256。
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int Weight {
            get {
                return this.WeightField;
            }
            set {
                this.WeightField = value;
            }
        }
        
        /// <summary>
        /// 利用クライアント IPアドレス範囲開始(192.168.1.1)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string ClientIPAddressFrom {
            get {
                return this.ClientIPAddressFromField;
            }
            set {
                this.ClientIPAddressFromField = value;
            }
        }
        
        /// <summary>
        /// 利用クライアント IPアドレス範囲終了(192.168.1.100)。
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string ClientIPAddressTo {
            get {
                return this.ClientIPAddressToField;
            }
            set {
                this.ClientIPAddressToField = value;
            }
        }
        
        /// <summary>
        /// クライアント URL
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string ClientURL {
            get {
                return this.ClientURLField;
            }
            set {
                this.ClientURLField = value;
            }
        }
        
        /// <summary>
        /// クライアント コンテンツ種別
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string ClientContentType {
            get {
                return this.ClientContentTypeField;
            }
            set {
                this.ClientContentTypeField = value;
            }
        }
    }
}
