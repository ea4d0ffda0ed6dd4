namespace ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201 {

    /// <summary>
    /// 機器作成実行リクエストボディ
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateHost", Namespace="ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201")]
    public class CreateHost : ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateHost
    {
        private ZenvoNor.WebConnector.Models.Base.v20151201.DeploySoftwareSettings SoftwaresField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ZenvoNor.WebConnector.Models.Base.v20151201.DeploySoftwareSettings Softwares
        {
            get
            {
                return this.SoftwaresField;
            }
            set
            {
                this.SoftwaresField = value;
            }
        }
    }
}
