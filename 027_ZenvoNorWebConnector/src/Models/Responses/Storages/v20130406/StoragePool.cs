using System.Runtime.Serialization;
using System.ServiceModel;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Models.Responses.Storages.v20130406
{
    /// <summary>
    /// ストレージプールを表すエンティティです
    /// </summary>
    [DataContract(Name = "StoragePool", Namespace = "ZenvoNor.WebConnector.Models.Responses.Storages.v20130406")]
    public class StoragePool : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// ストレージプールの識別子 (NS11 互換の PoolIndex)<br />
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ストレージプールの種別<br />
        /// [Fixed] 固定サイズ<br />
        /// [StorageRepository] 固定サイズ (内部的に VMWare VMFS 形式で作成)<br />
        /// </summary>
        [DataMember]
        public string PoolType { get; set; }

        /// <summary>
        /// 基礎となる物理ディスクの種別<br />
        /// [Unknown] NS11 プール<br />
        /// [SATA (7.2krpm)] SATA<br />
        /// [SAS (15krpm)] SAS<br />
        /// [SSD] SSD<br />
        /// </summary>
        [DataMember(Order = 2)]
        public string DiskType { get; set; }

        /// <summary>
        /// RAID レベル情報<br />
        /// [None] RAID なし<br />
        /// [0] RAID 0. ストライピング
        /// [5] RAID 5. 分散パリティ<br />
        /// [6] RAID 6. 二重化分散パリティ<br />
        /// [1+0] RAID 1+0. ミラーリングとストライピング<br />
        /// </summary>
        [DataMember(Order = 3)]
        public string RAID { get; set; }

        /// <summary>
        /// プール最大サイズ (単位: 固定でバイト)<br />
        /// </summary>
        [DataMember(Order = 4)]
        public long LimitSize { get; set; }

        /// <summary>
        /// 割り当て済みサイズ (単位: 固定でバイト)<br />
        /// </summary>
        [DataMember(Order = 5)]
        public long AllocatedSize { get; set; }

        /// <summary>
        /// プールが格納されているディスクストレージの実効容量 (単位: 固定でバイト)<br />
        /// </summary>
        [DataMember(Order = 6)]
        public long PhysicalCapacity { get; set; }

        /// <summary>
        /// 消費済みサイズ (単位: 固定でバイト)<br />
        /// </summary>
        [DataMember(Order = 7)]
        public long ConsumedSize { get; set; }

        /// <summary>
        /// ストレージプールを構成するディスクボリュームの数<br />
        /// </summary>
        [DataMember(Order = 8)]
        public int DiskVolumeCount { get; set; }

        /// <summary>
        /// ストレージプールに付与されたタグの一覧<br />
        /// </summary>
        [DataMember(Order = 9)]
        public StringCollection Tags { get; set; }
    }
}
