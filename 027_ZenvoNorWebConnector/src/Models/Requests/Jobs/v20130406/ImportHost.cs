using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406
{
    /// <summary>
    /// ホストインポート処理を表すエンティティです

    /// 【ホストインポートに必要なユーザの権限】<br />
    /// - リソースプールの Vm 管理者権限<br />
    /// - リソースプールの Vm 参照者権限<br />
    /// - リソースプールの Net 管理者権限<br />
    /// - リソースプールの Net 参照者権限<br />
    /// - リソースプールの Disk 管理者権限<br />
    /// - リソースプールの Disk 参照者権限<br />
    /// 【ホストインポート処理に関する制約事項】<br />
    /// - ホストインポートの指定でインポートされたホストのホスト情報(HostProfile) は変更できません。リソースプールの移動も管理コンソールからのみ可能です。<br />
    /// - ホストインポート処理中はインポートしたホストの削除はできません。<br />
    /// - Cloud OS 固有のホスト情報は、HostInfo(v20140416) で取得できます。
    /// </summary>
    [DataContract(Name = "ImportHost", Namespace = "ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406")]
    public class ImportHost : ImportHostBase
    {
        /// <summary>
        /// ホストのプロファイルです
        /// </summary>
        [DataMember]
        public HostProfile HostProfile { get; set; }

        /// <summary>
        /// ホストの仮想マシンのプロファイルです
        /// </summary>
        [DataMember]
        public MachineProfile MachineProfile { get; set; }

        /// <summary>
        /// ホストが存在する仮想ネットワークのプロファイルです
        /// </summary>
        [DataMember]
        public NetworkProfiles NetworkProfiles { get; set; }
    }
}
