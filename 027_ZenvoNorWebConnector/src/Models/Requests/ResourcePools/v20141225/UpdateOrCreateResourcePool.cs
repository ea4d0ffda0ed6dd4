using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using ZenvoNor.WebConnector.Models.Base.v20141225;

namespace ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225
{
    /// <summary>
    /// リソースプールを表すエンティティの定義です
    /// </summary>
    [DataContract(Name = "UpdateOrCreateResourcePoolBase", Namespace = "ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225")]
    [KnownType(typeof(UpdateOrCreateSubResourcePool))]
    [KnownType(typeof(UpdateOrCreateResourcePool))]
    public class UpdateOrCreateResourcePoolBase : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// リソースプールの名前(フルパス) <br />
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// リソースプールの種類。<br />
        /// 「Root」は指定できません。<br />
        /// [Umf.Compute]このAPIでは"Root"は指定できません。「Group」「Labeled」で作成します<br />
        /// 上記以外は、オプティマルプレイスメントライブラリ enum 種類を参照してください<a href="#note1"><sup>※1（詳細は後述）</sup></a><br />
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// このリソースプールを所属させるグループ情報。<br />
        /// </summary>
        [DataMember(Order = 2)]
        public string Group { get; set; }
    }

    /// <summary>
    /// リソースプールを表すエンティティです
    /// </summary>
    [DataContract(Name = "UpdateOrCreateResourcePool", Namespace = "ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225")]
    public class UpdateOrCreateResourcePool : UpdateOrCreateResourcePoolBase
    {
        /// <summary>
        /// このリソースプールの親となるグループの名前(フルパス) <br />
        /// </summary>
        [DataMember]
        public string ParentGroup { get; set; }

        /// <summary>
        /// vCPU性能値を表すデータです
        /// </summary>
        [DataMember]
        public vCPU vCPU { get; set; }
    }

    /// <summary>
    /// サブリソースプールを表すエンティティです
    /// </summary>
    [DataContract(Name = "UpdateOrCreateSubResourcePool", Namespace = "ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225")]
    public class UpdateOrCreateSubResourcePool : UpdateOrCreateResourcePoolBase
    {
        /// <summary>
        /// オーバーコミットの有無
        /// </summary>
        [DataMember]
        public bool OverCommit { get; set; }

        /// <summary>
        /// リソースプールのリソース情報
        /// </summary>
        [DataMember]
        public Resources Resources { get; set; }
    }

    /// <summary>
    /// リソースプールに対して割り当てるリソースの一覧
    /// </summary>
    [CollectionDataContract(Name = "Resources", ItemName = "Resource",
        Namespace = "ZenvoNor.WebConnector.Models.Requests.ResourcePools.v20141225")]
    public class Resources : List<Resource>
    {
    }
}
