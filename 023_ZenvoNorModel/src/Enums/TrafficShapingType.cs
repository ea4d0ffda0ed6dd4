namespace ZenvoNor
{
    /// <summary>
    /// TrafficShapingType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum TrafficShapingType
    {
        Default = 0,
        Inbound = 1,
        In = Inbound,
        Outbound = 2,
        Out = Outbound
    }
}
