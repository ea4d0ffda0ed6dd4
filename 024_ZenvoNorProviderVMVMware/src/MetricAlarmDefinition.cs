using System;
using System.Xml.Serialization;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MetricAlarmDefinition : AlarmDefinition
    {
        private string typeField;

        private string counterNameField;

        private string counterGroupField;

        private string counterRollupField;

        private int yellowField;

        private int redField;

        private string operatorField;

        private int counter = -1;

        internal int Counter
        {
            get { return this.counter; }
            set { this.counter = value; }
        }

        protected override bool IsIncludeInside(VimApi.AlarmExpression exp)
        {
            MetricAlarmExpression met = exp as MetricAlarmExpression;
            if (met == null)
            {
                return false;
            }

            if (string.Compare(met.type, this.Type, true) != 0)
            {
                return false;
            }

            if (met.metric.counterId != this.Counter)
            {
                return false;
            }

            if (string.Compare(met.@operator.ToString(), this.Operator, true) != 0)
            {
                return false;
            }

            return true;
        }

        internal PerfCounterSpec CreatePerfCounterSpec()
        {
            PerfCounterNameType name = VMwareEnum.ConvertToPerfCounterNameType(this.CounterName);
            PerfCounterGroupType group = VMwareEnum.ConvertToPerfCounterGroupType(this.CounterGroup);
            PerfSummaryType rollup = VMwareEnum.ConvertToPerfCounterSummaryType(this.CounterRollup);
            return new PerfCounterSpec(name, group, rollup);
        }

        public string Type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        public string CounterName
        {
            get { return this.counterNameField; }
            set { this.counterNameField = value; }
        }

        public string CounterGroup
        {
            get { return this.counterGroupField; }
            set { this.counterGroupField = value; }
        }

        public string CounterRollup
        {
            get { return this.counterRollupField; }
            set { this.counterRollupField = value; }
        }

        public int Yellow
        {
            get { return this.yellowField; }
            set { this.yellowField = value; }
        }

        public int Red
        {
            get { return this.redField; }
            set { this.redField = value; }
        }

        public string Operator
        {
            get { return this.operatorField; }
            set { this.operatorField = value; }
        }
    }
}
