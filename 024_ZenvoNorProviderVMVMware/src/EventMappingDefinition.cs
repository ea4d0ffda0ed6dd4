using System;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// One entry of the event catalog's mapping catalog: what of a vCenter event (its alarm, its
    /// alarm's name, its event type id) names the identifier it is looked up by in the event catalog.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public abstract class EventMappingDefinition
    {
        private string identifierField;

        /// <summary>Whether the entry names all it needs; the monitor uses only valid ones.</summary>
        internal abstract bool Valid();

        /// <summary>Readies the entry once the monitor has read the catalog.</summary>
        internal abstract void Prepare();

        public string Identifier
        {
            get { return this.identifierField; }
            set { this.identifierField = value; }
        }
    }

    /// <summary>A mapping by an event's full formatted message.</summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public class FullFormatEventMessageMappingDefinition : EventMappingDefinition
    {
        internal override bool Valid()
        {
            return !string.IsNullOrEmpty(this.Identifier);
        }

        internal override void Prepare()
        {
        }
    }

    /// <summary>A mapping by an event's short message.</summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public class ShortEventMessageMappingDefinition : EventMappingDefinition
    {
        internal override bool Valid()
        {
            return !string.IsNullOrEmpty(this.Identifier);
        }

        internal override void Prepare()
        {
        }
    }
}
