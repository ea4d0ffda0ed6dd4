using System;
using System.Xml.Serialization;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class NameValuePair
    {
        private string nameField;

        private string valueField;

        internal static NameValuePair FindByName(NameValuePair[] nvs, string name)
        {
            if (nvs == null || nvs.Length == 0)
            {
                return null;
            }

            return Array.Find(nvs, (item) => string.Compare(item.Name, name, true) == 0);
        }

        [XmlAttribute]
        public string Name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        [XmlText]
        public string Value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }
}
