namespace ZenvoNor
{
    /// <summary>
    /// An event that a job is started for (the core's resource events); a job carries the events
    /// that raised it beside its action orders.
    /// </summary>
    public abstract class EventBase
    {
    }
}
