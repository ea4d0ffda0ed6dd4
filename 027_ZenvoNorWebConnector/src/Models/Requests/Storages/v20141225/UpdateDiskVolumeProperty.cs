using System.Runtime.Serialization;
using System.ServiceModel;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Models.Requests.Storages.v20141225
{
    /// <summary>
    /// ディスクボリュームのプロパティ更新内容を表現するエンティティです
    /// </summary>
    [DataContract(Name = "UpdateDiskVolumeProperty", Namespace = "ZenvoNor.WebConnector.Models.Requests.Storages.v20141225")]
    public class UpdateDiskVolumeProperty : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// ディスクボリュームの共有有無<br />
        /// </summary>
        [DataMember]
        public bool Shared { get; set; }

        /// <summary>
        /// ディスクボリュームにセットするタグの一覧<br />
        /// </summary>
        [DataMember]
        public StringCollection Tags { get; set; }
    }
}
