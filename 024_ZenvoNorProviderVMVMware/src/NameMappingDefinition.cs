using System;
using System.Xml.Serialization;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class NameMappingDefinition : EventMappingDefinition
    {

        private string nameField;

        internal override bool Valid()
        {
            if (string.IsNullOrEmpty(this.Identifier))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Name))
            {
                return false;
            }

            return true;
        }

        internal override void Prepare()
        {
        }

        internal static NameMappingDefinition Get(AlarmEvent item, VMwareEventMonitorBase monitor)
        {
            if (item == null
                || item.alarm == null
                || string.IsNullOrEmpty(item.alarm.name))
            {
                return null;
            }

            if (monitor.NameTable == null)
            {
                return null;
            }

            string name = item.alarm.name.ToLower();
            if (!monitor.NameTable.ContainsKey(name))
            {
                return null;
            }
            return monitor.NameTable[name];
        }

        public override string ToString()
        {
            return string.Format("{0} --> {1}", this.Name, this.Identifier);
        }

        public string Name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }
    }
}
