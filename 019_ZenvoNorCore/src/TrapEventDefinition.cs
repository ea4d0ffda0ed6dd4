using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// One event of a vendor's trap catalogue: its identifier, message, category and severity,
    /// the source its message is built from (MessageReference, "Message" when empty) and, for a
    /// disk array's events, how the node it is about is found (NodeType, CmdbData: NAME, IDHEX or
    /// IDDEC, and the format and parameters that give the node's name or number).
    /// </summary>
    internal class TrapEventDefinition
    {
        internal string EventId { get; set; }
        internal string Message { get; set; }
        internal EventCategory Category { get; set; }
        internal Severity Severity { get; set; }
        internal string MessageReference { get; set; }
        internal ElementType NodeType { get; set; }
        internal string CmdbData { get; set; }
        internal string NodeIdentifierFormat { get; set; }
        internal List<REVendorSpecificDataSourceParameter> NodeIdentifierParams { get; set; }

        internal bool HasNodeIdentifier
        {
            get { return NodeIdentifierFormat != null; }
        }
    }
}
