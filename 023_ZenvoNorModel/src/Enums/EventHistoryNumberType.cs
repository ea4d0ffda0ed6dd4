namespace ZenvoNor
{
    /// <summary>
    /// The kinds of an event history entry, as its EventType (an int) holds them: an event, a job,
    /// or an operation received by the management server (011, 028).
    /// </summary>
    public static class EventHistoryNumberType
    {
        public const int Event = 0;
        public const int Job = 1;
        public const int UniversalConnectorEvent = 2;
    }
}
