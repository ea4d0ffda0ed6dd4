using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ディスクアレイ詳細情報
    /// </summary>
    public class DiskArrayDetail : DiskArray
    {
        /// <summary>
        /// ストレージプール数
        /// </summary>
        [DataMember]
        public int StoragePoolCount { get; set; }

        /// <summary>
        /// ディスクボリューム数
        /// </summary>
        [DataMember]
        public int DiskVolumeCount { get; set; }

        /// <summary>
        /// ディスクボリューム数（仮想ディスクを含む）
        /// </summary>
        [DataMember]
        public int AllDiskVolumeCount { get; set; }

    }
}
