using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ディスクアレイPath情報
    /// </summary>
    public class DiskArrayPath
    {
        /// <summary>
        /// ディスクアレイ名
        /// </summary>
        [DataMember]
        public string DiskArrayName { get; set; }

        /// <summary>
        /// ディスクアレイID
        /// </summary>
        [DataMember]
        public Guid DiskArrayId { get; set; }

        /// <summary>
        /// コントローラ名
        /// </summary>
        [DataMember]
        public string ControllerName { get; set; }

        /// <summary>
        /// コントローラID
        /// </summary>
        [DataMember]
        public Guid ControllerId { get; set; }

        /// <summary>
        /// ロケーション
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// アドレス
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// 製品部品情報ID
        /// </summary>
        [DataMember]
        public Guid PartsId { get; set; }

        /// <summary>
        /// マシン名
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// マシンID
        /// </summary>
        [DataMember]
        public Guid MachineId { get; set; }
    }
}
