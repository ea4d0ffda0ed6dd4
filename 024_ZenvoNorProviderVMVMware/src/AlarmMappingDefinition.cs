using System;
using VimApi;
using System.Xml.Serialization;

namespace ZenvoNor.Provider.VM.VMware
{
    using SystemLogger = SystemManagement.SystemLogger;

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [XmlInclude(typeof(MetricAlarmMappingDefinition))]
    [XmlInclude(typeof(StateAlarmMappingDefinition))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public abstract class AlarmMappingDefinition : EventMappingDefinition
    {
        internal override void Prepare()
        {
        }

        internal static AlarmMappingDefinition Get(AlarmStatusChangedEvent item, VMwareEventMonitorBase monitor)
        {
            if (item == null
                || item.alarm == null
                || item.alarm.alarm == null)
            {
                return null;
            }

            if (monitor.AlarmTable == null)
            {
                return null;
            }

            if (!monitor.AlarmTable.ContainsKey(item.alarm.alarm.Value))
            {
                return null;
            }
            return monitor.AlarmTable[item.alarm.alarm.Value];
        }

    }
}
