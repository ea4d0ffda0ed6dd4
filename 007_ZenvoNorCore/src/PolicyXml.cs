using System;
using System.Xml.Serialization;

namespace ZenvoNor.Core
{
    /// <summary>
    /// A policy file of the configuration folder's policy folder: the words to replace in the stored
    /// policies (StandardPolicy_ReplaceWord.xml) or the standard action templates
    /// (StandardPolicyAction*.xml).
    /// </summary>
    [XmlRoot("ArraysOfPolicyXml")]
    public class ArraysOfPolicyXml
    {
        [XmlElement("ReplaceWordXml")]
        public ReplaceWordXml[] ReplaceWordXml { get; set; }

        [XmlElement("PolicyActionOrderXml")]
        public PolicyActionOrderXml[] PolicyActionOrderXml { get; set; }
    }

    /// <summary>A word of the policies (an event, action or template description) and its replacement.</summary>
    public class ReplaceWordXml
    {
        [XmlAttribute]
        public string Before { get; set; }

        [XmlAttribute]
        public string After { get; set; }
    }

    /// <summary>An action of a policy template with its parameters.</summary>
    public class PolicyActionOrderXml
    {
        [XmlAttribute]
        public string Action { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public PolicyActionType Type { get; set; }

        [XmlAttribute]
        public string Condition { get; set; }

        [XmlAttribute]
        public string ConditionLabel { get; set; }

        [XmlElement("Parameter")]
        public PolicyParametersXml[] Parameters { get; set; }
    }

    /// <summary>A parameter of a template action.</summary>
    public class PolicyParametersXml
    {
        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string Parameter { get; set; }

        [XmlAttribute]
        public int ParameterIndex { get; set; }

        [XmlAttribute]
        public int SubIndex { get; set; }

        [XmlAttribute]
        public PolicyParametersType Type { get; set; }
    }

    /// <summary>
    /// A standard policy (policy\template\&lt;name&gt;.xml): whether it is registered at the first
    /// start (InitialRegistering "off" keeps it out), and its events with their actions.
    /// </summary>
    [XmlRoot("Policy")]
    public class PolicyXml
    {
        [XmlAttribute]
        public string InitialRegistering { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlElement("Event")]
        public PolicySettingXml[] Events { get; set; }
    }

    /// <summary>An event of a standard policy and the actions it orders.</summary>
    public class PolicySettingXml
    {
        [XmlAttribute]
        public string ProviderId { get; set; }

        [XmlAttribute]
        public string EventId { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlElement("Action")]
        public PolicyActionOrderXml[] Actions { get; set; }
    }
}
