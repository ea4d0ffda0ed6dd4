using System.Collections;
using System.Collections.Generic;

namespace WebConsole.Serialize
{
    /// <summary>
    /// A smart group as its add and edit page shows it: its id and name, how its conditions join
    /// (And, Or), its conditions (each a target, a formula and a value), and the targets and
    /// formulas a condition may take.
    /// </summary>
    public class SSCSmartGroup : SSCDataType
    {
        [Serialize(true)]
        public string id { get; set; }

        [Serialize(true)]
        public string name { get; set; }

        [Serialize(true)]
        public string jointype { get; set; }

        [Serialize(true)]
        public List<Hashtable> conditions { get; set; }

        [Serialize(true)]
        public string[] targets { get; set; }

        [Serialize(true)]
        public string[] formulas { get; set; }
    }
}
