using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// One action of a policy setting with its parameters, in the order the policy runs them.
    /// </summary>
    [DataContract]
    public class PolicyActionOrder
    {
        private Model.PolicyParametersCollection parameters = new Model.PolicyParametersCollection();

        [DataMember]
        public Model.PolicyAction PolicyAction { get; set; }

        [DataMember]
        public Model.PolicyParametersCollection Parameters
        {
            get { if (parameters == null) parameters = new Model.PolicyParametersCollection(); return parameters; }
            set { parameters = value; }
        }
    }
}
