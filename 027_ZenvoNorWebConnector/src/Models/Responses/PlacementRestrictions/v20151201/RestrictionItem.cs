using System;
using System.Runtime.Serialization;

namespace ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201
{
    /// <summary>
    /// RestrictionItem制約の配置物を表現する定義です
    /// </summary>
    [DataContract(Name = "RestrictionItem", Namespace = "ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201")]
    public class RestrictionItem : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// 配置制約対象の種別を指定します。
        /// [MachineProfile] 制約の方式に分離性、非分離性の指定をした場合にのみ使用できます。
        /// [PlacementGroup] 制約の方式に同一性、非同一性の指定をした場合にのみ使用できます。
        /// [ResourcePool] パフォーマンス監視と配置制約の対象として使用できます。
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// 配置物の配置グループを指定します。
        /// [制約の方式に同一性] 、[非同一性]を指定 配置グループを指定できます。
        /// </summary>
        [DataMember(Order = 1)]
        public string RestrictionGroup { get; set; }

        /// <summary>
        /// パフォーマンス監視の制約の方式に分離性、非分離性を指定した場合に指定できます。
        /// 指定できるパフォーマンス監視対象は、リソースプールです。
        /// リソースプールのパス情報を指定してください。
        /// ResourcePoolType=AssignResoucePoolにて作成する対象のパス情報は作成されたリソースプールのパスから取得してください。
        /// </summary>
        [DataMember(Order = 2)]
        public string Path { get; set; }

        /// <summary>
        /// 配置制約対象の配置物のUUIDを指定します。
        /// パフォーマンス監視としては使用できません。
        /// </summary>
        [DataMember(Order = 3)]
        public string UUID { get; set; }
    }
}
