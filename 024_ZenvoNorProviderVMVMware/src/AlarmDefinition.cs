using System;
using VimApi;
using System.Xml.Serialization;

namespace ZenvoNor.Provider.VM.VMware
{
    using SystemLogger = SystemManagement.SystemLogger;

    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetricAlarmDefinition))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StateAlarmDefinition))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public abstract class AlarmDefinition
    {

        protected abstract bool IsIncludeInside(VimApi.AlarmExpression exp);

        internal bool IsInclude(Alarm alarm)
        {
            if (alarm == null || alarm.AlarmInfo == null || alarm.AlarmInfo.expression == null)
            {
                return false;
            }
            return IsInclude(alarm.AlarmInfo.expression);
        }

        internal bool IsInclude(VimApi.AlarmExpression exp)
        {
            if (exp is AndAlarmExpression)
            {
                return this.IsInclude(exp as AndAlarmExpression);
            }
            if (exp is OrAlarmExpression)
            {
                return this.IsInclude(exp as OrAlarmExpression);
            }
            return this.IsIncludeInside(exp);
        }

        protected bool IsInclude(AndAlarmExpression exps)
        {
            if (exps.expression == null)
                return false;

            foreach (AlarmExpression exp in exps.expression)
            {
                if (this.IsInclude(exp))
                    return true;
            }
            return false;
        }

        protected bool IsInclude(OrAlarmExpression exps)
        {
            if (exps.expression == null)
                return false;

            foreach (AlarmExpression exp in exps.expression)
            {
                if (this.IsInclude(exp))
                    return true;
            }
            return false;
        }

    }
}
