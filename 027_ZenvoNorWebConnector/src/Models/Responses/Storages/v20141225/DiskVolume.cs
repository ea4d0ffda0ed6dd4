using System.Runtime.Serialization;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20141225
{
    /// <summary>
    /// ディスクボリューム情報を表します
    /// </summary>
    [DataContract(Name = "DiskVolume", Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20141225")]
    public class DiskVolume : v20130406.DiskVolume
    {
        /// <summary>
        /// ディスクボリュームに付与したタグの一覧<br />
        /// </summary>
        [DataMember]
        public StringCollection Tags { get; set; }

    }
}
