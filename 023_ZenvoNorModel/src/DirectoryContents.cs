using System.Runtime.Serialization;

namespace ZenvoNor.Model {
    /// <summary>
    /// ディレクトリ以下のサブディレクトリのフルパス、指定ディレクトリ以下の相対パスがセットで格納されているデータクラス
    /// </summary>
    [DataContract]
    public class DirectoryContents {
        /// <summary>
        /// 指定ディレクトリのフルパス
        /// </summary>
        [DataMember]
        public string BaseFullPath { get; set; }

        /// <summary>
        /// 指定ディレクトリ以下の相対パス
        /// </summary>
        [DataMember]
        public string[] RelativeFilePathList { get; set; }
    }
}
