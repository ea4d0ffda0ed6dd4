using System;
using System.Xml.Serialization;
using System.Globalization;

namespace ZenvoNor.Provider.VM.VMware
{
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LocalizedMessageDefinition
    {
        private MessageDefinition[] messageField;

        private string langField;

        private string IsoLanguageName = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        public string DefaultLang
        {
            get
            {
                if (!String.IsNullOrEmpty(Lang))
                {
                    return Lang;
                }
                return "en";
            }
        }


        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Lang))
            {
                MessageDefinition defMessage = Array.Find(Message, msg => (string.Compare(msg.Lang, IsoLanguageName, true) == 0));
                if (defMessage != null)
                {
                    return defMessage.Value;
                }
            }

            MessageDefinition msg2 = Array.Find(Message, msg => (string.Compare(msg.Lang, DefaultLang, true) == 0));
            if (msg2 != null)
            {
                return msg2.Value;
            }

            return string.Empty;
        }

        [XmlElement("Message")]
        public MessageDefinition[] Message
        {
            get { return this.messageField; }
            set { this.messageField = value; }
        }

        [XmlAttribute]
        public string Lang
        {
            get { return this.langField; }
            set { this.langField = value; }
        }
    }
}
