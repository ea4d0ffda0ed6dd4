namespace ZenvoNor
{
    /// <summary>
    /// What a packet-filtering rule does with the traffic it matches (the web connector's
    /// PacketFilteringRules.Action, the console's handling value).
    /// </summary>
    public enum TrafficHandlingType
    {
        Allow = 0,
        Deny = 1
    }
}
