/*
 * Carries one alive-monitoring setting for a target: its identifier, target type, port and two
 * on/off switches. TargetId, MonitoringTargetType and MonitoringPort record changes through
 * ModelBase.AddDiff. Identifier, EnableDefinition and DisplayEnable do not, so the two switches
 * never appear in GetUpdateString. ElementId is another name for Identifier.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Runtime.Serialization;

    #region Alive監視定義コンテナクラス
    /// <summary>
    /// Alive監視定義コンテナクラス
    /// </summary>
    [DataContract]
    public class AliveMonitoringDefinition : ModelBase
    {
        #region private fields
        private Guid m_Identifier;
        /// <summary>
        /// 識別子
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set
            {
                m_Identifier = value;
            }
        }

        private Guid m_TargetId;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AliveMonitoringDefinition()
        {
            // A new definition starts disabled but displayed as enabled, with an empty port string
            // rather than null.
            this.EnableDefinition = false;
            this.DisplayEnable = true;
            // Assigning the port records a change, and the ResetDiff call below discards it.
            this.MonitoringPort = "";

            // Clears the defaults recorded above, so a freshly built object reports no pending
            // changes; without it, GetUpdateString would include MonitoringPort=''.
            this.ResetDiff();
        }

        #region override properties
        /// <summary>
        /// モデルの識別ID
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }
        #endregion

        #region common properties
        /// <summary>
        /// 識別子
        /// </summary>
        [DataMember]
        public Guid TargetId
        {
            get
            {
                return m_TargetId;
            }
            set
            {
                m_TargetId = value;
                if (!this.IgnoreDiffFlag) AddDiff("TargetId", "System.Guid", m_TargetId);
            }
        }

        private AliveMonitoringTargetType m_MonitoringTargetType;
        /// <summary>
        /// 監視対象タイプ
        /// </summary>
        [DataMember]
        public AliveMonitoringTargetType MonitoringTargetType
        {
            get
            {
                return m_MonitoringTargetType;
            }
            set
            {
                m_MonitoringTargetType = value;
                // The enum type name reaches GetSqlValue's default branch, so the target type is
                // written as its Int32 value.
                if (!this.IgnoreDiffFlag) AddDiff("MonitoringTargetType", "AliveMonitoringTargetType", m_MonitoringTargetType);
            }
        }

        /// <summary>
        /// 監視定義が有効かどうかの設定値
        /// </summary>
        [DataMember]
        public Boolean EnableDefinition
        {
            // This auto-property and DisplayEnable have no change tracking, so a new value travels
            // only through serialization and never through the update string.
            get;
            set;
        }

        /// <summary>
        /// 監視定義表示用の有効定義設定値
        /// </summary>
        [DataMember]
        public Boolean DisplayEnable
        {
            get;
            set;
        }

        private String m_MonitoringPort;
        /// <summary>
        /// 監視ポート
        /// </summary>
        [DataMember]
        public String MonitoringPort
        {
            get
            {
                return m_MonitoringPort;
            }
            set
            {
                m_MonitoringPort = value;
                if (!this.IgnoreDiffFlag) AddDiff("MonitoringPort", "System.String", m_MonitoringPort);
            }
        }
        #endregion
    }
    #endregion
}
