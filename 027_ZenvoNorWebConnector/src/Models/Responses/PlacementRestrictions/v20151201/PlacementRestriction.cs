using System;
using System.Runtime.Serialization;

namespace ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201
{
    /// <summary>
    /// 配置制約データベースに登録する情報を表現する定義です
    /// </summary>
    [DataContract(Name = "PlacementRestriction", Namespace = "ZenvoNor.WebConnector.Models.Responses.PlacementRestrictions.v20151201")]
    public class PlacementRestriction : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// 近接監視グループのグループ名です。
        /// 重複のないグループ名を指定しなかった場合は、重複した配置情報のエラーとして処理されます。
        /// </summary>
        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// 制約の方式を指定します。
        /// [同一性] 指定した 2 つのオブジェクトが対象となり、2 つのオブジェクト同士が同じ物理的な場所に配置されることを保証します。
        /// [非同一性] 指定した 2 つのオブジェクトが対象となり、2 つのオブジェクト同士が同じ物理的な場所に配置されていることを防止します。
        /// [分離性] 指定した 2 つのオブジェクトが対象となります。2 つのオブジェクトが別々の物理的な場所にあることを保証します。
        /// [非分離性] 指定した 2 つのオブジェクトが対象となります。2 つのオブジェクト同士が別々の物理的な場所にあることを否定します。
        /// </summary>
        [DataMember]
        public string Type { get; set; }
        
        /// <summary>
        /// 対象の配置物情報です。
        /// パフォーマンス監視対象にはリソースプールの情報を指定してください。
        /// </summary>
        [DataMember(Order = 2)]
        public RestrictionItem Source { get; set; }

        /// <summary>
        /// 制約判別の対象の配置物情報です。
        /// パフォーマンス監視対象にはリソースプールの情報を指定してください。
        /// </summary>
        [DataMember(Order = 3)]
        public RestrictionItem Target { get; set; }

        /// <summary>
        /// 制約条件の優先度を指定します。
        /// [-10,10] の範囲で指定してください (既定値: 0) 優先度の数値が大きいほど優先度が高くなり、マイナスの場合も大きな値が正、小さな値が負となります。 制約の評価結果が同じ場合のみ優先度による解が決められます。
        /// </summary>
        [DataMember(Order = 4)]
        public int Priority { get; set; }

        /// <summary>
        /// 配置制約を強制します。
        /// パフォーマンス監視対象に指定した場合は効果はありません。
        /// </summary>
        [DataMember(Order = 5)]
        public bool? Force { get; set; }

        /// <summary>
        /// 制約の方式を「分離性」、「非分離性」にした場合にのみ指定できます。
        /// 指定した対象の物理的な場所が別々であることを保証します。
        /// また配置計画を行った結果、適用できる解がない場合は、制約が適用されません。
        /// </summary>
        [DataMember(Order = 6)]
        public bool? Weak { get; set; }
    }
}
