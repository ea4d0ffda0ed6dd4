using System.Collections.Generic;

namespace ZenvoNor.Core
{
    /// <summary>
    /// One action of a running job as the action sees it: the order it runs and the order's
    /// parameters by name (what the ActionOrder.*Result methods read back).
    /// </summary>
    public class ActionFrame
    {
        public ActionFrame(Job job, ActionOrder order)
        {
            this.Job = job;
            this.Order = order;
            this.Parameters = new Dictionary<string, object>();
            if (order.Parameters != null)
            {
                foreach (ActionParameter parameter in order.Parameters)
                {
                    this.Parameters[parameter.Name] = parameter.Value;
                }
            }
        }

        public Job Job { get; private set; }
        public ActionOrder Order { get; private set; }
        public Dictionary<string, object> Parameters { get; private set; }
    }
}
