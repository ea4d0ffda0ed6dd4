using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// One condition of a host search: the machine's key (its identifier or UUID) is one of the
    /// values.
    /// </summary>
    public class TargetCondition
    {
        private readonly Func<Machine, Guid> key;
        private readonly HashSet<Guid> values;

        public TargetCondition(Func<Machine, Guid> key, IEnumerable<Guid> values)
        {
            this.key = key;
            this.values = new HashSet<Guid>(values);
        }

        public bool Match(Machine machine)
        {
            return values.Contains(key(machine));
        }
    }
}
