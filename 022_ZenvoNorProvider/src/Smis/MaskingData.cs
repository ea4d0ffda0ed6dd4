using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.WBEM.Storage;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// マスキング対象のボリュームおよびコンストラクタイニシエータ(イニシエータポートWWN）を保持するクラスです。
    /// </summary>
    public class MaskingData
    {
        /// <summary>
        /// 管理対象
        /// </summary>
        public Manager Manager;
        /// <summary>
        /// 物理ディスクアレイ
        /// </summary>
        public DiskArray Array;
        /// <summary>
        /// ストレージインスタンス (ControllerName＋SerialNo)
        /// </summary>
        public DiskController Controller;
        /// <summary>
        /// マスキング対象のディスクボリュームリストです。
        ///   Key : ディスクボリューム名
        ///   Value : ディスクボリューム情報
        /// </summary>
        public Dictionary<string, DiskVolume> LUs = new Dictionary<string, DiskVolume>();
        /// <summary>
        /// マスキング対象のストレージターゲットのイニシエータ名リストです。
        ///（VLAN ならポート IQN、 FC ならポート WWN が格納されます）
        ///   Key : ストレージターゲットのイニシエータ名
        ///   Value : ストレージターゲット情報
        /// </summary>
        public Dictionary<string, Parts> Initiators = new Dictionary<string, Parts>();
        /// <summary>
        /// ディスクボリューム - StorageProfile 関連付けファイル管理テーブル
        /// 　独自プロファイラ以外は使用しないので空データ。
        /// </summary>
        public Dictionary<string, DiskVolume> RelationVolumeList = new Dictionary<string, DiskVolume>();
        /// <summary>
        /// プロバイダが使用するデバイス種別です。
        /// </summary>
        public DiskType PlatformType;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public MaskingData()
        {
        }
    }
}
