// Stand-in for the management server's action-sequence engine (namespace ZenvoNor.ActionSequence),
// which runs the action "parts" and describes them; the engine is part of the server and is not
// rebuilt. The core (001 ActionOrder.GetMethodAttribute) asks it only for a part's description; this
// stand-in holds no parts, so it has none to give (null, which the core treats as "no description").
using System.Collections.Generic;
using System.Globalization;

namespace ZenvoNor.ActionSequence
{
    public class Description
    {
        public string CultureName { get; set; }
        public string ActionSequenceDescription { get; set; }
        public List<string> ParameterNameList { get; set; }
        public List<string> ParameterDescriptionList { get; set; }
        public List<string> ParameterUsageList { get; set; }
        public List<string> ParameterConstraintList { get; set; }
    }

    public class ActionSequenceExecution
    {
        public Description GetPartsDescription(string name, CultureInfo cultureInfo)
        {
            return null;
        }
    }
}
