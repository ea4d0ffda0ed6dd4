/*
 * Holds figures for one processor socket of a physical device: logical processor, socket, core and
 * thread counts, two clock speeds and a family name. They are stored as serializable data members
 * exactly as given, and no relation between them, such as threads per core, is enforced.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// PhysicalDeviceが持つプロセッサの一つのソケットに関する情報
    /// 
    [DataContract]
    public class PhysicalProcessor
    {
        #region プロパティ

        /// 
        /// 論理プロセッサ数
        /// 
        [DataMember]
        public Int32 NumLogicalProcessors
        {
            get;
            set;
        }

        /// 
        /// ソケット数
        /// 
        [DataMember]
        public Int32 NumSockets
        {
            get;
            set;
        }

        /// 
        /// コア数
        /// 
        [DataMember]
        public Int32 NumCores
        {
            get;
            set;
        }

        /// 
        /// スレッド数
        /// 
        [DataMember]
        public Int32 NumThreads
        {
            get;
            set;
        }

        /// 
        /// 最大クロック速度
        /// 
        [DataMember]
        public Int32 MaxClockSpeed
        {
            get;
            set;
        }

        /// 
        /// 現在のクロック速度
        /// 
        [DataMember]
        public Int32 CurrentClockSpeed
        {
            get;
            set;
        }

        /// 
        /// 製品名
        /// 
        [DataMember]
        public string Family
        {
            // Family is a string that stays null until it is set, while the numeric members start
            // at 0.
            get;
            set;
        }
        #endregion
    }
}
