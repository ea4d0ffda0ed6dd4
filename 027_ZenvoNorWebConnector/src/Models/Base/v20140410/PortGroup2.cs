using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Base.v20140410 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PortGroupDetail2", Namespace="ZenvoNor.WebConnector.Models.Base.v20140410")]
    public class PortGroupDetail2 : ZenvoNor.WebConnector.Models.Base.v20121020.PortGroupDetail2 {

        private string switchTypeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SwitchType
        {
            get
            {
                return this.switchTypeField;
            }
            set
            {
                this.switchTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="PortGroups2", Namespace="ZenvoNor.WebConnector.Models.Base.v20140410", ItemName="PortGroup")]
    public class PortGroups2 : System.Collections.Generic.List<PortGroupDetail2> {
    }
}
