using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// イベント抽出条件を表現するクラス
    /// </summary>
    [DataContract]
    [KnownType(typeof(EventHistoryProviderIdType))]
    [KnownType(typeof(EventHistorySituation))]
    public class EventFilter
    {
        /// <summary>
        /// 抽出条件対象のプロパティ種別
        /// </summary>
        [DataMember]
        public EventFilterType Target { get; set; }

        /// <summary>
        /// 抽出条件の判定条件
        /// Targetで日付を指定した場合に以下の式を返却する
        /// DateStart    : [開始時刻] <= 対象値
        /// DateEnd      : 対象値 <= [終了時刻]
        /// DateDuring   : [開始時刻] <= 対象値 <= [終了時刻]
        /// </summary>
        [DataMember]
        public ConditionFormulaType Formula { get; set; }

        /// <summary>
        /// 抽出条件値
        /// 指定可能な値はTargetによって以下の通り(カッコ内はFormulaの設定値)
        /// ID                        : [string型] ※XMLだと「123...abc」の形式の文字列になる (Equal)
        /// MachineId                 : [string型] ※XMLだと「123...abc」の形式の文字列になる (Equal)
        /// ProviderId                : 5001|5099 (Equal, NotEqual)
        /// EventSituation            : EventHistorySituation (Equal, NotEqual)
        /// TaskName.Managed          : [string型] (Like)
        /// Summary                   : [string型] (Like)
        /// CategoryFreeTextDefaultIn : [string型] (Like)
        /// ScenarioName.Managed      : [string型] (Like)
        /// ActionCode.Managed        : [string型] (Like)
        /// AcitonCode.Base           : 9001|9002|9003|9311|9312|9999 (Equal, NotEqual)
        /// ActionUserCategory        : EventActionUserCategory (Equal, NotEqual)
        /// ActionUserCategoryCode    : [string型] (Like)
        /// Date                      : [DateTime型] ※Newtonsoft.Jsonをとおすと「2014-11-19T11:34:42.599+09:00」の形式の文字列で表現される (DateStart, DateEnd, DateDuring)
        /// Duration                  : "00:00"-"24:00" (Equal, NotEqual)
        /// Rank                      : [int型] ※Newtonsoft.Jsonをとおすと数値に自動変換される (Equal, NotEqual)
        /// SourceHost.Name           : [string型] (Like)
        /// SourceHost.Credential     : [string型] (Like)
        /// SourceHost.Ip             : [string型] (Like)
        /// SourceHost.MacAddress     : [string型] (Like)
        /// TargetHost.Name           : [string型] (Like)
        /// TargetHost.Credential     : [string型] (Like)
        /// TargetHost.Ip             : [string型] (Like)
        /// TargetHost.MacAddress     : [string型] (Like)
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
