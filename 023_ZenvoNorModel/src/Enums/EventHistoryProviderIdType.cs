namespace ZenvoNor
{
    /// <summary>
    /// EventHistoryProviderIdType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventHistoryProviderIdType
    {
        None = 0,
        SNMP = 1,
        SNMPEventLogService = 2
    }
}
