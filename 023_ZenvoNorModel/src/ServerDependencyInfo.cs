using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// サーバ依存情報を表現するクラス
    /// </summary>
    public class ServerDependencyInfo
    {
        /// <summary>
        /// Source元サーバID
        /// </summary>
        [DataMember]
        public System.Guid SourceId { get; set; }

        /// <summary>
        /// Destination先サーバID
        /// </summary>
        [DataMember]
        public System.Guid DestinationId { get; set; }

        /// <summary>
        /// 元サーバが物理マシンの場合、物理マシンID
        /// </summary>
        [DataMember]
        public System.Guid SourceMachineId { get; set; }

        /// <summary>
        /// 元サーバが物理マシンの場合、物理マシン名
        /// </summary>
        [DataMember]
        public string SourceMachineName { get; set; }

        /// <summary>
        /// 元サーバが物理マシンの場合、物理マシンタイプ
        /// </summary>
        [DataMember]
        public MachineType SourceMachineType { get; set; }

        /// <summary>
        /// 先サーバが物理マシンの場合、物理マシンID
        /// </summary>
        [DataMember]
        public Guid DestinationMachineId { get; set; }

        /// <summary>
        /// 先サーバが物理マシンの場合、物理マシン名
        /// </summary>
        [DataMember]
        public string DestinationMachineName { get; set; }

        /// <summary>
        /// 先サーバが物理マシンの場合、物理マシンタイプ
        /// </summary>
        [DataMember]
        public MachineType DestinationMachineType { get; set; }
        
        /// <summary>
        /// 方向
        /// </summary>
        [DataMember]
        public ObjectDirection Direction { get; set; }
    }
}
