using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace ZenvoNor.WebConnector.Models.Base.v20121020 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PortGroupDetail2", Namespace="ZenvoNor.WebConnector.Models.Base.v20121020")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ZenvoNor.WebConnector.Models.Base.v20140410.PortGroupDetail2))]
    public class PortGroupDetail2 : PortGroupDetail {
        
        private string logicalNetworkField;

        private string groupField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogicalNetwork
        {
            get
            {
                return this.logicalNetworkField;
            }
            set
            {
                this.logicalNetworkField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
            }
        }
    }
}
