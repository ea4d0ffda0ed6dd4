using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ストレージ情報クラス
    /// </summary>
    [DataContract]
    public class Storage
    {
        /// <summary>
        /// ストレージ名
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ディスク種別
        /// </summary>
        [DataMember]
        public DiskType DiskType { get; set; }


        /// <summary>
        /// VMの数
        /// </summary>
        [DataMember]
        public int VMCount { get; set; }


        /// <summary>
        /// 稼動中のVMの数
        /// </summary>
        [DataMember]
        public int RunningVMCount { get; set; }
        
        
        /// <summary>
        /// フルクローンテンプレートの収容数
        /// </summary>
        [DataMember]
        public int NumFullCloneTemplates { get; set; }

        
        /// <summary>
        /// ハードウェアプロファイルクローンテンプレートの収容数
        /// </summary>
        [DataMember]
        public int NumHWProfileCloneTemplates { get; set; }
        

        /// <summary>
        /// 差分クローンテンプレートの収容数
        /// </summary>
        [DataMember]
        public int NumDiffCloneTemplates { get; set; }


        /// <summary>
        /// ディスクテンプレートの収容数
        /// </summary>
        [DataMember]
        public int NumDiskCloneTemplates { get; set; }


        /// <summary>
        /// テンプレートの収容数
        /// </summary>
        [DataMember]
        public int NumTotalTemplates { get; set; }
        
        
        /// <summary>
        /// ストレージサイズ
        /// 単位(MB)
        /// </summary>
        [DataMember]
        public int Size { get; set; }
        /// <summary>
        /// ストレージの使用率
        /// </summary>
        [DataMember]
        public Single Usage { get; set; }
        /// <summary>
        /// ストレージの設置場所
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Storage()
        {
            // NaN marks usage as not yet known, so zero stays a real usage value; NaN never equals
            // itself, so test with Single.IsNaN.
            this.Usage = Single.NaN;
        }
    }
}
