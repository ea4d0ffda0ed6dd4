using System.Xml.Serialization;

namespace ZenvoNor.Provider.Storage
{
    /// <summary>The file iSMCLISettings.xml in the configuration folder: one setting per disk array host.</summary>
    [XmlRoot("iSMCLISettings")]
    public class iSMCLISettings
    {
        [XmlElement("iSMCLISetting")]
        public iSMCLISetting[] iSMCLISetting { get; set; }
    }
}
