using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvoNor.Model;

namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// GraphSetting of the management server's contract: the values its callers read and write.
    /// </summary>
    [DataContract]
    public class GraphSetting
    {
        [DataMember]
        public Setting Setting { get; set; }

        [DataMember]
        public SettingCondition SettingCondition { get; set; }
    }
}
