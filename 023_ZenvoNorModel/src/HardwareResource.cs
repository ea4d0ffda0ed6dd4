/*
 * Holds four CPU allocation figures for a virtual machine: count, weight, limit and reservation.
 * They are plain serializable data members with no logic or checks, and each starts at 0.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// 仮想ハードウェアリソース情報
    /// 
    [DataContract]
    public class HardwareResource
    {
        /// 
        /// 仮想CPU数
        /// 
        [DataMember]
        public Int32 VirtualQuantity
        {
            get;
            set;
        }

        /// 
        /// CPU比率
        /// 
        [DataMember]
        public Int32 Weight
        {
            get;
            set;
        }

        /// 
        /// CPU上限値
        /// 
        [DataMember]
        public Int32 Limit
        {
            get;
            set;
        }

        /// 
        /// CPU予約値
        /// 
        [DataMember]
        public Int32 Reservation
        {
            get;
            set;
        }
    }
}
