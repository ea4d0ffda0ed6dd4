using System;
using System.Xml.Serialization;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MetricAlarmMappingDefinition : AlarmMappingDefinition
    {

        private MetricAlarmDefinition conditionField;

        internal override bool Valid()
        {
            if (string.IsNullOrEmpty(this.Identifier))
            {
                return false;
            }

            if (this.Condition == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Condition.Type))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Condition.CounterName))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Condition.CounterGroup))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Condition.CounterRollup))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Condition.Operator))
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return string.Format("({0},{1},{2},{3},{4}) --> {5}",
                this.Condition.Type,
                this.Condition.CounterName,
                this.Condition.CounterGroup,
                this.Condition.CounterRollup,
                this.Condition.Operator,
                this.Identifier);
        }

        public MetricAlarmDefinition Condition
        {
            get { return this.conditionField; }
            set { this.conditionField = value; }
        }
    }
}
