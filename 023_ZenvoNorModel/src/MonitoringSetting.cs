/*
 * Describes one monitoring setting: a name, an enabled flag, a metric id and an interval, plus a
 * collection of thresholds. Each scalar is recorded through AddDiff when set, unless
 * IgnoreDiffFlag is true. Readers never see a null threshold collection, because its getter
 * creates an empty one whenever the field is null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MonitoringSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MonitoringSetting : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private bool m_Enabled;
        private int m_MetricId;
        private int m_Interval;
        /// <summary>
        /// This initializer covers objects built with new. DataContractSerializer does not run
        /// field initializers, so for deserialized objects the getter's null check is what supplies
        /// the collection.
        /// </summary>
        private MonitoringThresholdCollection m_MonitoringThresholds = new MonitoringThresholdCollection();

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Enabled", this.m_Enabled.GetType().FullName, this.m_Enabled);
            }
        }

        [DataMember]
        public int MetricId
        {
            get { return m_MetricId; }
            set
            {
                m_MetricId = value;
                // The metric id is an int and any value is accepted. Its diff type text is
                // "System.Int32".
                if (this.IgnoreDiffFlag == false) AddDiff("MetricId", this.m_MetricId.GetType().FullName, this.m_MetricId);
            }
        }

        [DataMember]
        public int Interval
        {
            get { return m_Interval; }
            set
            {
                m_Interval = value;
                // The interval is stored exactly as given, with no unit conversion or range check.
                if (this.IgnoreDiffFlag == false) AddDiff("Interval", this.m_Interval.GetType().FullName, this.m_Interval);
            }
        }

        [DataMember]
        public MonitoringThresholdCollection MonitoringThresholds
        {
            // After null is assigned, the next read returns a new empty collection, not null.
            // Adding or removing thresholds records no diff on this setting.
            get { if (m_MonitoringThresholds == null) m_MonitoringThresholds = new MonitoringThresholdCollection(); return m_MonitoringThresholds; }
            set { m_MonitoringThresholds = value; }
        }
    }
}
