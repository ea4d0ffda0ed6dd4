using System;
using System.Xml.Serialization;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StateAlarmDefinition : AlarmDefinition
    {
        private string typeField;

        private string pathField;

        private string yellowField;

        private string redField;

        private string operatorField;

        protected override bool IsIncludeInside(VimApi.AlarmExpression exp)
        {
            StateAlarmExpression sta = exp as StateAlarmExpression;
            if (sta == null)
            {
                return false;
            }

            if (string.Compare(sta.type, this.Type, true) != 0)
            {
                return false;
            }

            if (string.Compare(sta.statePath, this.Path, true) != 0)
            {
                return false;
            }

            if (string.Compare(sta.@operator.ToString(), this.Operator, true) != 0)
            {
                return false;
            }

            return true;
        }

        public string Type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        public string Path
        {
            get { return this.pathField; }
            set { this.pathField = value; }
        }

        public string Yellow
        {
            get { return this.yellowField; }
            set { this.yellowField = value; }
        }

        public string Red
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
