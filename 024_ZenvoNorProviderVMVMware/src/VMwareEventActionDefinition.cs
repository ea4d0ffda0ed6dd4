namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// An action of an event of the event catalog (a timer or a plain action).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlInclude(typeof(VMwareEventConditionalActionDefinition))]
    [System.Xml.Serialization.XmlInclude(typeof(VMwareEventActionDefinition))]
    public abstract partial class VMwareEventActionDefinitionBase
    {
    }

    /// <summary>A plain action of an event of the event catalog.</summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VMwareEventActionDefinition : VMwareEventActionDefinitionBase
    {
    }
}
