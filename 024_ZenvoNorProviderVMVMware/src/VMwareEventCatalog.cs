namespace ZenvoNor.Provider.VM.VMware {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class VMwareEventCatalog
    {

        private VMwareEventDefinition[] eventCatalogField;

        private EventMappingDefinition[] mappingCatalogField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Event", IsNullable=false)]
        public VMwareEventDefinition[] EventCatalog {
            get {
                return this.eventCatalogField;
            }
            set {
                this.eventCatalogField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("StateAlarm", typeof(StateAlarmMappingDefinition), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FullFormattedMessage", typeof(FullFormatEventMessageMappingDefinition), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("EventEx", typeof(EventExMappingDefinition), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("MetricAlarm", typeof(MetricAlarmMappingDefinition), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Name", typeof(NameMappingDefinition), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ShortMessage", typeof(ShortEventMessageMappingDefinition), IsNullable=false)]
        public EventMappingDefinition[] MappingCatalog {
            get {
                return this.mappingCatalogField;
            }
            set {
                this.mappingCatalogField = value;
            }
        }
    }
}
