/*
 * Plain data holders used to flatten a custom group tree into resources and groups.
 * PvmCustomResourceInfo's constructor starts with no monitoring profile and a FullPath equal to
 * the display name. PvmCustomResourceGroupInfo has no constructor, so CustomResources stays null
 * until a caller assigns a list.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using MireZa.Performance;

namespace MireZa.Performance
{
    // カスタムグループのツリー構造情報を内部で使いやすくするためのもの
    public class PvmCustomResourceInfo
    {
        public MonitorResourceType Type;    // カスタムグループ配下のリソースのタイプ（物理サーバ、仮想マシン）
        public string Name;                 // リソースの表示名
        public Guid PvmIdentifier;      // リソースの識別子
        public MonitoringProfile MonitoringProfile;
        /// <summary>
        /// The constructor sets this to false together with a null MonitoringProfile. The flag is
        /// stored separately from the profile reference.
        /// </summary>
        public bool HasMonitoringProfile;
        public string FullPath;             // カスタムグループのフルパス＋リソースの表示名（パソコンセンタ３では容量が限られているので対応しない

        // コンストラクタ
        public PvmCustomResourceInfo(string name, System.Guid identifier, MonitorResourceType type)
        {
            this.Type = type;
            this.Name = name;
            this.PvmIdentifier = identifier;
            this.HasMonitoringProfile = false;
            this.MonitoringProfile = null;
            // FullPath starts as just the display name, and the constructor never prefixes a group
            // path.
            this.FullPath = name;
        }
    }

    // カスタムグループのツリー構造情報を内部で使いやすくするためのもの
    public class PvmCustomResourceGroupInfo
    {
        public MonitorResourceType Type;    // カスタムグループ配下のリソースのタイプ（物理サーバ、仮想マシン、フォルダ）
        public string GroupFullPath;        // カスタムグループのフルパス
        /// <summary>
        /// This list is not initialized here, so code that adds to it must create it first.
        /// </summary>
        public List<PvmCustomResourceInfo> CustomResources; // プールまたはフォルダに登録されているカスタムリソースの情報
        public MonitoringProfile MonitoringProfile;
        public Guid Identifier;
    }
}
