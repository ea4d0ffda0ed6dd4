using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406
{
    /// <summary>
    /// ログインしているユーザが管理できるファイアウォールの情報を表現するエンティティです。
    /// </summary>
    [DataContract(Name = "Firewall", Namespace = "ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406")]
    public class Firewall : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// ファイアウォールの名前<br />
        /// 例: FW.RESOURCE-POOL
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ICMP ping 応答用のグローバルIPアドレス情報<br />
        /// </summary>
        /// <example>10.100.10.20</example>
        [DataMember(Order = 1)]
        public string IPAddress { get; set; }

        /// <summary>
        /// 製品名<br />
        /// (例: Converged32 Type1、Converged32 Type2)
        /// </summary>
        [DataMember(Order = 2)]
        public string ProductName { get; set; }
    }
}
