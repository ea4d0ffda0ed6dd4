/*
 * Holds one snapshot of CPU, memory, disk and network usage for a VM and its host, stamped with
 * GetTime, as serializable data members. The constructor marks every metric as unset with
 * Single.NaN and GetTime with DateTime.MinValue. That way a reading that was never filled in
 * differs from a real 0.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// QuickStats情報
    /// 
    [DataContract]
    public class QuickStats
    {
        /// 
        /// QuickStats情報
        /// 
        public QuickStats()
        {
            // GetTime stays DateTime.MinValue until it is set. CpuUsageTarget is not set here and
            // keeps the default value of its enum.
            GetTime = DateTime.MinValue;
            // NaN compares unequal to everything, itself included, so these values have to be
            // tested with Single.IsNaN rather than ==. DataContractSerializer skips the
            // constructor, so a metric missing from deserialized data is 0, not NaN.
            CpuUsage = Single.NaN;
            CpuUsageMHz = Single.NaN;
            HostCpuUsage = Single.NaN;
            HostCpuUsageMHz = Single.NaN;
            MemoryUsage = Single.NaN;
            MemoryUsageMB = Single.NaN;
            HostMemoryUsage = Single.NaN;
            HostMemoryUsageMB = Single.NaN;
            DiskTransferRate = Single.NaN;
            NetworkTransferRate = Single.NaN;
        }

        /// 
        /// 現在日時
        /// 
        [DataMember]
        public DateTime GetTime { get; set; }

        /// 
        /// CPU使用率が何に対するものか
        /// 
        [DataMember]
        public CpuUsageTarget CpuUsageTarget { get; set; }

        /// 
        /// VMのCPU使用率
        /// 
        [DataMember]
        public Single CpuUsage { get; set; }

        /// 
        /// VMのCPU使用率(MHz単位)
        /// 
        [DataMember]
        public Single CpuUsageMHz { get; set; }

        /// 
        /// CPU使用率
        /// 
        [DataMember]
        public Single HostCpuUsage { get; set; }

        /// 
        /// CPU使用率(MHz単位)
        /// 
        [DataMember]
        public Single HostCpuUsageMHz { get; set; }

        /// 
        /// VMのメモリ使用率(対割当)
        /// 
        [DataMember]
        public Single MemoryUsage { get; set; }

        /// 
        /// VMのメモリ使用率(MB単位)
        /// 
        [DataMember]
        public Single MemoryUsageMB { get; set; }

        /// 
        /// ホストのメモリ使用率
        /// 
        [DataMember]
        public Single HostMemoryUsage { get; set; }

        /// 
        /// ホストのメモリ使用率(MB単位)
        /// 
        [DataMember]
        public Single HostMemoryUsageMB { get; set; }

        /// 
        /// ディスク in/out値
        /// 
        [DataMember]
        public Single DiskTransferRate { get; set; }

        /// 
        /// ネットワーク in/out値
        /// 
        [DataMember]
        public Single NetworkTransferRate { get; set; }
    }
}
