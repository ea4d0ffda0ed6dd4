/*
 * Plain data contract of Int64 totals for CPU, memory, storage and child machine counts. Unlike
 * the ModelBase types here it has no ID and no AddDiff tracking, and every field starts at 0 until
 * set.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// リソースの合計を表すクラス
    /// </summary>
    [DataContract]
    public class ResourceSummary
    {
        /// <summary>
        /// Int64 leaves room for sums over many machines. This class does no adding itself, so
        /// whoever fills it decides the units and totals.
        /// </summary>
        private Int64 m_CpuSpec;
        /// <summary>
        /// CPU周波数
        /// </summary>
        [DataMember]
        public Int64 CpuSpec { get { return m_CpuSpec; } set { m_CpuSpec = value; } }

        private Int64 m_CpuCores;
        /// <summary>
        /// CPUコア数
        /// </summary>
        [DataMember]
        public Int64 CpuCores { get { return m_CpuCores; } set { m_CpuCores = value; } }

        private Int64 m_CpuQuantity;
        /// <summary>
        /// CPU搭載数
        /// </summary>
        [DataMember]
        public Int64 CpuQuantity { get { return m_CpuQuantity; } set { m_CpuQuantity = value; } }

        private Int64 m_MemorySpec;
        /// <summary>
        /// メモリのキャパシティ
        /// </summary>
        [DataMember]
        public Int64 MemorySpec { get { return m_MemorySpec; } set { m_MemorySpec = value; } }

        private Int64 m_MemoryQuantity;
        /// <summary>
        /// メモリ搭載数
        /// </summary>
        [DataMember]
        public Int64 MemoryQuantity { get { return m_MemoryQuantity; } set { m_MemoryQuantity = value; } }

        /// <summary>
        /// Like the other fields, StorageSize carries no unit in code, so a caller summing sizes
        /// must use one unit for every part.
        /// </summary>
        private Int64 m_StorageSize;
        /// <summary>
        /// ストレージサイズ
        /// </summary>
        [DataMember]
        public Int64 StorageSize { get { return m_StorageSize; } set { m_StorageSize = value; } }

        /// <summary>
        /// MachineCapacity and MachineNumber are independent values; nothing here keeps one at or
        /// below the other.
        /// </summary>
        private Int64 m_MachineCapacity;
        /// <summary>
        /// シャットダウンされた子物理マシンの台数
        /// </summary>
        [DataMember]
        public Int64 MachineCapacity { get { return m_MachineCapacity; } set { m_MachineCapacity = value; } }

        private Int64 m_MachineNumber;
        /// <summary>
        /// 子物理マシン数
        /// </summary>
        [DataMember]
        public Int64 MachineNumber { get { return m_MachineNumber; } set { m_MachineNumber = value; } }
    }
}
