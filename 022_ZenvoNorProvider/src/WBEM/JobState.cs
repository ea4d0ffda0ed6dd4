/*
 * Numbers the states a CIM_ConcreteJob reports in JobState, from New at 2 through QueryPending at
 * 12.
 */
namespace ZenvoNor.WBEM
{
    /// <summary>CIM_ConcreteJob.JobState</summary>
    public enum JobState
    {
        New = 2,
        Starting = 3,
        Running = 4,
        Suspended = 5,
        ShuttingDown = 6,
        Completed = 7,
        Terminated = 8,
        Killed = 9,
        Exception = 10,
        Service = 11,
        QueryPending = 12
    }
}
