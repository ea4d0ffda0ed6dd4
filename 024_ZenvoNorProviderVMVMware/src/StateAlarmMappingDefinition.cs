using System;
using System.Xml.Serialization;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StateAlarmMappingDefinition : AlarmMappingDefinition
    {

        private StateAlarmDefinition conditionField;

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

            if (string.IsNullOrEmpty(this.Condition.Path))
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
            return string.Format("({0},{1},{2}) --> {3}",
                this.Condition.Type,
                this.Condition.Path,
                this.Condition.Operator,
                this.Identifier);
        }

        public StateAlarmDefinition Condition
        {
            get { return this.conditionField; }
            set { this.conditionField = value; }
        }
    }
}
