/*
 * Subclass of TIPerformanceInformation that adds no members of its own; its only constructor
 * passes all four arguments unchanged to the base constructor.
 */
using MireZa.Loggers;

namespace MireZa.Performance
{
    public class TIPerformanceInformationExecuting : TIPerformanceInformation
    {
        public TIPerformanceInformationExecuting(TaskExecuter executer,PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn) : base(executer, pi, sg, sn)
        {

        }
    }
}
