using System;
using System.Linq;
using System.Xml.Serialization;
using ZenvoNor;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class VMwareEventIdentifier : IEquatable<VMwareEventIdentifier>
    {
        private string typeNameField;

        private string canonicalNameField;

        public VMwareEventIdentifier() { }
        public VMwareEventIdentifier(string typeName, string canonicalName) 
        {
            this.TypeName = typeName;
            this.CanonicalName = canonicalName;
        }

        public bool Equals(VMwareEventIdentifier other)
        {
            return string.Compare(this.ToString(), other.ToString(), true) == 0;
        }

        public override bool Equals(object obj)
        {
            VMwareEventIdentifier other = obj as VMwareEventIdentifier;
            if (other == null)
            {
                return false;
            }
            return this.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", this.TypeName, this.CanonicalName).ToLower();
        }

        internal static VMwareEventIdentifier Create(AlarmStatusChangedEvent item, EventMappingDefinition mapping)
        {
            string identifier = mapping == null ? item.alarm.name : mapping.Identifier;
            string from = item.from.ToLower();
            string to = item.to.ToLower();
            return new VMwareEventIdentifier()
            {
                TypeName = item.GetType().Name,
                CanonicalName = string.Format("{0} changed from {1} to {2}", identifier, from, to),
            };
        }

        internal static VMwareEventIdentifier Create(EventEx item, EventMappingDefinition mapping)
        {
            VMwareEventIdentifier identifier = new VMwareEventIdentifier();
            identifier.TypeName = item.GetType().Name;

            if (mapping == null)
            {
                identifier.CanonicalName = item.eventTypeId;
                return identifier;
            }
            
            identifier.CanonicalName = mapping.Identifier;
            return identifier;
        }

        internal static VMwareEventIdentifier Create(VimApi.Event item, EventMappingDefinition mapping)
        {
            if (item is AlarmStatusChangedEvent)
            {
                VMwareEventIdentifier ret = VMwareEventIdentifier.Create(item as AlarmStatusChangedEvent, mapping);
                if (ret != null)
                    return ret;
            }

            if (item is EventEx)
            {
                VMwareEventIdentifier ret = VMwareEventIdentifier.Create(item as EventEx, mapping);
                if (ret != null)
                    return ret;
            }

            VMwareEventIdentifier identifier = new VMwareEventIdentifier();
            identifier.TypeName = item.GetType().Name;
            if (mapping != null)
            {
                identifier.CanonicalName = mapping.Identifier;
            }
            return identifier;
        }

        public string TypeName
        {
            get { return this.typeNameField; }
            set { this.typeNameField = value; }
        }

        public string CanonicalName
        {
            get { return this.canonicalNameField; }
            set { this.canonicalNameField = value; }
        }
    }
}
