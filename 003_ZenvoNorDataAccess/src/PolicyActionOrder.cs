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
        private List<Model.PolicyParameters> parameters = new List<Model.PolicyParameters>();

        [DataMember]
        public Model.PolicyAction PolicyAction { get; set; }

        [DataMember]
        public List<Model.PolicyParameters> Parameters
        {
            get { if (parameters == null) parameters = new List<Model.PolicyParameters>(); return parameters; }
            set { parameters = value; }
        }
    }
}
