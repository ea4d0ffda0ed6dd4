using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// What the formatter can put into an event's texts: the trap (OIDs trimmed), the encoding of
    /// its byte strings, the matched machine and its address, and the event's fields found so far.
    /// </summary>
    internal class PropertyFormatData
    {
        internal SNMPTrap TrimmedArgs { get; set; }
        internal System.Text.Encoding Encoding { get; set; }
        internal Machine Machine { get; set; }
        internal string IpAddress { get; set; }
        internal string EventId { get; set; }
        internal string EventName { get; set; }
        internal EventCategory Category { get; set; }
        internal string MessageReference { get; set; }
        internal string LogMessage { get; set; }
    }
}
