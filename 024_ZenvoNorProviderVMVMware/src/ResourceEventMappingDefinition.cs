using System;
using System.Xml.Serialization;
using ZenvoNor;
using ZenvoNor.Core;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ResourceEventMappingDefinition
    {
        private string identifierField;

        private string categoryField;

        private string surveillanceTypeField;

        private string subTypeField;

        private LocalizedMessageDefinition localizedMessageField;

        internal Core.ResourceEvent ConvertTo(VMwareEventManageBase manage)
        {
            Core.ResourceEvent resEvent = manage.CreateResourceEventBase();
            resEvent.AdvancedCategorySurveillance = GetAdvancedCategorySurveillance(this.SurveillanceType);
            resEvent.AdvancedCategorySurveillanceSub = GetAdvancedCategorySurveillanceSub(this.SubType);
            resEvent.Category = GetEventCategory(this.Category);
            resEvent.Detail.Id = this.Identifier;
            resEvent.Detail.Messages = this.LocalizedMessage.ToString();
            return resEvent;
        }

        private string GetAdvancedCategorySurveillance(string value)
        {
            if (Enum.IsDefined(typeof(SystemProvisioning.AdvancedEventCategory.SurveillanceType), value))
            {
                return value;
            }
            else
            {
                VMwareLogger.Trace5.Log("Not Defined Type : " + value);
                return Enum.GetName(typeof(SystemProvisioning.AdvancedEventCategory.SurveillanceType), SystemProvisioning.AdvancedEventCategory.SurveillanceType.None);
            }
        }

        private string GetAdvancedCategorySurveillanceSub(string value)
        {
            if (Enum.IsDefined(typeof(SystemProvisioning.AdvancedEventCategory.SubType), value))
            {
                return value;
            }
            else
            {
                VMwareLogger.Trace5.Log("Not Defined Type : " + value);
                return Enum.GetName(typeof(SystemProvisioning.AdvancedEventCategory.SubType), SystemProvisioning.AdvancedEventCategory.SubType.None);
            }
        }

        private EventCategory GetEventCategory(string value)
        {
            if (Enum.IsDefined(typeof(EventCategory), value))
            {
                return (EventCategory)Enum.Parse(typeof(EventCategory), value);
            }
            else
            {
                VMwareLogger.Trace5.Log("Not Defined Type : " + value);
                return EventCategory.None;
            }
        }

        public string Identifier
        {
            get { return this.identifierField; }
            set { this.identifierField = value; }
        }

        public string Category
        {
            get { return this.categoryField; }
            set { this.categoryField = value; }
        }

        public string SurveillanceType
        {
            get { return this.surveillanceTypeField; }
            set { this.surveillanceTypeField = value; }
        }

        public string SubType
        {
            get { return this.subTypeField; }
            set { this.subTypeField = value; }
        }

        public LocalizedMessageDefinition LocalizedMessage
        {
            get { return this.localizedMessageField; }
            set { this.localizedMessageField = value; }
        }
    }
}
