/*
 * Describes which element supplies scenario data: an assignment point, a source generation, a
 * source ID and the scenarios gathered under it. It does not derive from ModelBase, so no change
 * is tracked.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZenvoNor.Model
{
    /// <summary>
    /// シナリオ情報を湧出する要素の設定クラス
    /// </summary>
    [DataContract]
    public class ScenarioSetting
    {
        /// <summary>
        /// シナリオアサイン情報の湧出要素
        /// </summary>
        [DataMember]
        public ScenarioPoint ScenarioPoint { get; set; }

        /// <summary>
        /// シナリオ情報の出所をどの世代から湧出するか(VMから湧出させる場合はVMサーバ世代を指定すること)
        /// </summary>
        [DataMember]
        public ProfileSource Source { get; set; }

        /// <summary>
        /// シナリオ情報を湧出する要素のID
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// The Scenarios setter copies the given items into this list and turns null into an empty
        /// list, so the caller's collection is never kept.
        /// </summary>
        private List<Scenario> m_Scenarios = new List<Scenario>();
        /// <summary>
        /// シナリオ情報の湧出要素の子孫に偏在するシナリオ
        /// </summary>
        [DataMember]
        public IList<Scenario> Scenarios { get { if (m_Scenarios == null) { m_Scenarios = new List<Scenario>(); } return m_Scenarios; } set { m_Scenarios = new List<Scenario>(); if (value != null) { foreach (var e in value) { m_Scenarios.Add(e); } } } }
        
    }
}
