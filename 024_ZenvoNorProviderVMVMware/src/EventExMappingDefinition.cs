using System;
using System.Xml.Serialization;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class EventExMappingDefinition : EventMappingDefinition
    {

        private string eventTypeIdField;

        internal override bool Valid()
        {
            if (string.IsNullOrEmpty(this.Identifier))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.EventTypeId))
            {
                return false;
            }

            return true;
        }

        internal override void Prepare()
        {
        }

        internal static EventExMappingDefinition Get(EventEx item, VMwareEventMonitorBase monitor)
        {
            if (item == null || string.IsNullOrEmpty(item.eventTypeId))
            {
                return null;
            }

            if (monitor.EventExTable == null)
            {
                return null;
            }

            if (!monitor.EventExTable.ContainsKey(item.eventTypeId.ToLower()))
            {
                return null;
            }
            return monitor.EventExTable[item.eventTypeId.ToLower()];
        }

        public override string ToString()
        {
            return string.Format("{0} --> {1}", this.EventTypeId, this.Identifier);
        }

        public string EventTypeId
        {
            get { return this.eventTypeIdField; }
            set { this.eventTypeIdField = value; }
        }
    }
}
